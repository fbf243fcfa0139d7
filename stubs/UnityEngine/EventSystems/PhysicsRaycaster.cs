// Stand-in for the Unity engine: UnityEngine.EventSystems.PhysicsRaycaster.
// There is no physics scene here, so its own raycast finds nothing; derived raycasters
// use eventCamera, ComputeRayAndDistance and finalEventMask.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : BaseRaycaster
    {
        private Camera _eventCamera;

        protected PhysicsRaycaster()
        {
        }

        public override Camera eventCamera
        {
            get
            {
                if (_eventCamera == null)
                {
                    _eventCamera = GetComponent<Camera>();
                }
                return _eventCamera;
            }
        }

        public int finalEventMask
        {
            // Unity also ANDs in eventMask; this uses the culling mask alone.
            get { return eventCamera != null ? eventCamera.cullingMask : -1; }
        }

        protected void ComputeRayAndDistance(PointerEventData eventData, ref Ray ray, ref float distanceToClipPlane)
        {
            ray = eventCamera.ScreenPointToRay(eventData.position);
            float projectionDirection = ray.direction.z;
            distanceToClipPlane = Mathf.Approximately(0.0f, projectionDirection)
                ? Mathf.Infinity
                : Mathf.Abs((eventCamera.farClipPlane - eventCamera.nearClipPlane) / projectionDirection);
        }

        /// <summary>
        /// Adds no hits; Unity casts a physics ray and adds each hit.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
