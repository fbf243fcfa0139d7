/*
 * Keeps a snapshot of a transform's local position, rotation and scale so a later check can tell
 * whether any of the three has moved since the last Save.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.Transformations
{
    public class LocalTransformData : IObjectTransformData
    {
        private Vector3 _localPosition;
        private Quaternion _localRotation;
        private Vector3 _localScale;
        
        /// <summary>
        /// Unity's Vector3 and Quaternion inequality operators are approximate, so very tiny drifts
        /// do not count as a change.
        /// </summary>
        public bool IsDifferent(Transform transform)
        {
            return transform.localPosition != _localPosition || transform.localRotation != _localRotation ||
                   transform.localScale != _localScale;
        }

        public void Save(Transform transform)
        {
            _localPosition = transform.localPosition;
            _localRotation = transform.localRotation;
            _localScale = transform.localScale;
        }
    }
}
