using UnityEngine;

namespace Externals.Mokus.UnityUtils.Transformations
{
    // Holds an object at the world position it woke up at, whatever its parents do; subclasses choose
    // which coordinates to hold in SetPosition.
    public class StaticPosition : MonoBehaviour
    {
        private Vector3 _position;

        private void Awake()
        {
            _position = transform.position;
        }

        public virtual void LateUpdate()
        {
            SetPosition(_position);
        }

        protected virtual void SetPosition(Vector3 position)
        {
            transform.position = position;
        }
    }
}
