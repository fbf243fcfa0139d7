/*
 * Meant for a using block: the constructor records the local position and Dispose writes it back,
 * undoing any move made in between.
 */
using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityUtils
{
    // Puts the transform back at its local position when disposed.
    public struct KeepLocalPosition : IDisposable
    {
        private readonly Transform _transform;
        private readonly Vector3 _localPosition;

        public KeepLocalPosition(Transform transform)
        {
            _transform = transform;
            // Captured once here, so later moves inside the block don't change what is restored.
            _localPosition = transform.localPosition;
        }

        public void Dispose()
        {
            // Only the local position is restored; rotation and scale keep any changes.
            _transform.localPosition = _localPosition;
        }
    }
}
