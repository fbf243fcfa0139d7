/*
 * Passes pointer-down events on to the parent object's handler chain, so a press on the viewport
 * is handled by its parent.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Bindings
{
  public class KeyframesViewport : BehaviourBase, IPointerDownHandler
  {
    public void OnPointerDown(PointerEventData eventData)
    {
      ExecuteEvents.ExecuteHierarchy(gameObject.transform.parent.gameObject, eventData,
        ExecuteEvents.pointerDownHandler);
    }
  }
}
