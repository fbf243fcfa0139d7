/*
 * Prints a fixed console message each time a pointer is pressed on this object.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Test
{
	public class RaycasterTest : BehaviourBase, IPointerDownHandler
	{
		public void OnPointerDown(PointerEventData eventData)
		{
			print("HUJ!!!");
		}
	}
}
