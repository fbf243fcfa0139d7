using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Externals.Mokus.UnityUtils.Transformations
{
    // Holds an object where it woke up, in the space of Container (or of the world when there is none),
    // whatever its own parents do; subclasses choose which coordinates to hold in SetPosition.
    public class StaticPosition : BehaviourBase
    {
        private Vector3 _position;

        protected Transform Container { get; set; }

        protected override void Awake()
        {
            base.Awake();
            _position = Container != null ? Container.InverseTransformPoint(transform.position) : transform.position;
        }

        public virtual void LateUpdate()
        {
            SetPosition(Container != null ? Container.TransformPoint(_position) : _position);
        }

        protected virtual void SetPosition(Vector3 position)
        {
            transform.position = position;
        }
    }
}
