using System;
using UnityEngine;

namespace Externals.Mokus.UnityUtils.Utils
{
    // Puts a transform back at the world position it had when the using block began.
    public class RestorePosition : IDisposable
    {
        private readonly Transform _transform;
        private readonly Vector3 _position;

        public RestorePosition(Transform transform)
        {
            _transform = transform;
            _position = transform.position;
        }

        public void Dispose()
        {
            _transform.position = _position;
        }
    }
}
