/*
 * Polls a transform on each Update and raises TransformChangedEvent when it no longer matches the
 * stored snapshot, then re-snapshots so the same change does not fire twice; the snapshot strategy
 * defaults to local position, rotation and scale.
 */
using System;
using Mokus.Interfaces;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Transformations
{
    public class ObjectTransformationListener : IUpdatable
    {
        public Transform Transform;

        private readonly IObjectTransformData _transformData;

        public event Action TransformChangedEvent;

        /// <summary>
        /// This constructor leaves Transform null and takes no snapshot, so Update does nothing
        /// until Transform is assigned, and the first comparison is then against whatever the data
        /// object already holds.
        /// </summary>
        public ObjectTransformationListener(IObjectTransformData transformData)
        {
            _transformData = transformData;
        }
        
        public ObjectTransformationListener(Transform transform, IObjectTransformData transformData = null)
        {
            Transform = transform;
            _transformData = transformData ?? new LocalTransformData();
            _transformData.Save(transform);
        }

        public void Update(float time)
        {
            if (Transform == null)
            {
                return;
            }
            
            if (_transformData.IsDifferent(Transform))
            {
                TransformChangedEvent.Dispatch();
                _transformData.Save(Transform);
            }
        }
    }
}
