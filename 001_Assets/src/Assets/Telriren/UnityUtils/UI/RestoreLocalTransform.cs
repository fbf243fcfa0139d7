using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI
{
    // Keeps a transform's local position, rotation and scale of its creation and puts them back
    // when disposed.
    public class RestoreLocalTransform : IDisposable
    {
        private readonly Transform _transform;
        private readonly Vector3 _localPosition;
        private readonly Quaternion _localRotation;
        private readonly Vector3 _localScale;

        public RestoreLocalTransform(Transform transform)
        {
            _transform = transform;
            _localPosition = transform.localPosition;
            _localRotation = transform.localRotation;
            _localScale = transform.localScale;
        }

        public void Dispose()
        {
            _transform.localPosition = _localPosition;
            _transform.localRotation = _localRotation;
            _transform.localScale = _localScale;
        }
    }
}
