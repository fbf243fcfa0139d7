/*
 * Turns left-button pointer events on a preview item into its actions: Press, Release, Click for
 * short presses, DoubleClick on the second counted click, and LongPress once held long enough.
 * Hover enter and exit give HoverIn and HoverOut. When no action handles a press, release or
 * click, the event is re-sent from the parent up the hierarchy so enclosing items can react.
 * Update advances the click counter and the long-press timer.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Preview
{
  public class ItemPreviewClicks : BehaviourBase, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler, IPointerEnterHandler
  {
    private readonly Flag _dispatchLongPress = new Flag(false);
    private readonly ClickCounter _clickCounter = new ClickCounter(0.5f);
    private const int DoubleClickCount = 2;
    private float _pressTime;
    private ItemBase _item;

    protected override void Awake()
    {
      base.Awake();
      _item = GetComponent<ItemBase>();
    }

    protected virtual bool ShouldForwardClicks
    {
      get { return true; }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
      if (eventData.button != PointerEventData.InputButton.Left)
      {
        return;
      }

      // Long press is armed and its timer reset whether or not Press was handled.
      bool dispatched = DispatchAction(ActionType.Press);
      _dispatchLongPress.SetOn();
      _pressTime = 0;

      if (!dispatched && ShouldForwardClicks)
      {
        // Starting at the parent keeps ExecuteHierarchy from finding this same handler again.
        ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerDownHandler);
      }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
      if (eventData.button != PointerEventData.InputButton.Left)
      {
        return;
      }

      // Release disarms long press so it cannot fire after the button is up.
      _dispatchLongPress.Use();
      if (!DispatchAction(ActionType.Release) && ShouldForwardClicks)
      {
        ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerUpHandler);
      }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      if (eventData.button != PointerEventData.InputButton.Left)
      {
        return;
      }

      _clickCounter.Click();

      bool dispatched = false;

      // _pressTime grows only while long press is armed, so a hold longer than MaxClickTime
      // suppresses Click.
      if (_pressTime < ControlsConstants.MaxClickTime)
      {
        dispatched |= DispatchAction(ActionType.Click);
      }

      // On the second click, Click and DoubleClick can both fire, and either one being handled
      // stops forwarding.
      if (_clickCounter.ClickCount == DoubleClickCount)
      {
        dispatched |= DispatchAction(ActionType.DoubleClick);
      }

      if (!dispatched && ShouldForwardClicks)
      {
        ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerClickHandler);
      }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
      // Leaving the item cancels a pending long press. Hover events are never forwarded.
      _dispatchLongPress.Use();
      DispatchAction(ActionType.HoverOut);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
      DispatchAction(ActionType.HoverIn);
    }

    public void Update()
    {
      _clickCounter.UpdateWithDeltaTime();

      if (_dispatchLongPress.IsOn)
      {
        // The button is polled rather than taken from events, and the held time accumulates frame
        // by frame.
        if (MouseButton.Left.IsPressed())
        {
          _pressTime += Time.deltaTime;
          if (_pressTime >= ControlsConstants.LongPressTime)
          {
            // Use disarms the flag, so LongPress fires at most once per press.
            if (_dispatchLongPress.Use())
            {
              DispatchAction(ActionType.LongPress);
            }
          }
        }
      }
    }

    private bool DispatchAction(ActionType type)
    {
      return _item.DispatchAction(type);
    }
  }
}
