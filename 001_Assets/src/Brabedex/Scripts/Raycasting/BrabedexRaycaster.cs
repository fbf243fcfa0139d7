/*
 * A camera-bound raycaster that turns 2D physics hits into UI event results. Raycast builds a ray
 * from the pointer, gets every collider along it through Unity's cached intersection method, and
 * appends one result per hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brabedex.Scripts.Raycasting
{
	[AddComponentMenu("Event/Brabedex Raycaster")]
	[RequireComponent(typeof(Camera))]
	public class BrabedexRaycaster : PhysicsRaycaster
	{
		protected BrabedexRaycaster() { }

		public override void Raycast(PointerEventData eventData, System.Collections.Generic.List<RaycastResult> resultAppendList)
		{
			if (eventCamera == null)
				return;

			Ray ray = new Ray();
			float distanceToClipPlane = 0f;
			ComputeRayAndDistance(eventData, ref ray, ref distanceToClipPlane);

			// The method is found by reflection and is null when it could not be found, so nothing
			// is reported then.
			if (ReflectionMethodsCache.Singleton.getRayIntersectionAll == null)
				return;

			var hits = ReflectionMethodsCache.Singleton.getRayIntersectionAll(ray, distanceToClipPlane, finalEventMask);

			if (hits.Length == 0)
				return;

			for (int b = 0, bmax = hits.Length; b < bmax; ++b)
			{
				var spriteRenderer = hits[b].collider.gameObject.GetComponent<SpriteRenderer>();
				// index is the list position at append time, keeping results from earlier
				// raycasters in order; objects without a SpriteRenderer get sorting layer and
				// order 0.
				var result = new RaycastResult
				{
					gameObject = hits[b].collider.gameObject,
					module = this,
					distance = Vector3.Distance(eventCamera.transform.position, hits[b].point),
					worldPosition = hits[b].point,
					worldNormal = hits[b].normal,
					screenPosition = eventData.position,
					index = resultAppendList.Count,
					sortingLayer = spriteRenderer != null ? spriteRenderer.sortingLayerID : 0,
					sortingOrder = spriteRenderer != null ? spriteRenderer.sortingOrder : 0
				};
				resultAppendList.Add(result);
			}
		}
	}
}
