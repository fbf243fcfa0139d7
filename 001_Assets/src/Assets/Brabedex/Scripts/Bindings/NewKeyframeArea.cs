/*
 * Shows a preview marker under the pointer on a keyframe row and adds a keyframe there on a left
 * click. The preview is turned on when the pointer enters without the left button held or a
 * workspace drag in progress. Dragging or leaving the area turns it off. While it is on, Update
 * moves it to the row's rounded mouse scroll value each frame.
 */
using Assets.Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Bindings.Keyframes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Bindings
{
  public class NewKeyframeArea : RectTransformBehaviour, IPointerEnterHandler, IPointerExitHandler,
    IPointerClickHandler, IDragHandler, IPointerDownHandler
  {
    private Image _tempKeyframe;
    private BindingsView _bindings;
    private KeyframesListViewItem _item;
    private bool _isTempKeyframeEnabled;

    protected override void Awake()
    {
      base.Awake();

      _bindings = GetComponentInParent<BindingsView>();
      _item = GetComponentInParent<KeyframesListViewItem>();
      _tempKeyframe = _item.GetComponentInChildren<Image>("TempKeyframe");
      IsTempKeyframeEnabled = false;

      _tempKeyframe.gameObject.SetActive(false);
    }

    /// <summary>
    /// Changes the preview's active state only when the value differs from the stored one.
    /// </summary>
    private bool IsTempKeyframeEnabled
    {
      get => _isTempKeyframeEnabled;
      set
      {
        if (_isTempKeyframeEnabled != value)
        {
          _isTempKeyframeEnabled = value;
          _tempKeyframe.gameObject.SetActive(value);
        }
      }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
      if (!MouseButton.Left.IsPressed() && !ControlsUtil.IsDraggingWorkspace)
        IsTempKeyframeEnabled = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
      IsTempKeyframeEnabled = false;
    }

    public void Update()
    {
      if (IsTempKeyframeEnabled)
      {
        var position = _item.GetMouseScrollValue();

        _tempKeyframe.transform.SetLocalPosition(x: position * 2.5f);
        // At scroll value 0 the preview is hidden but stays enabled, so it reappears when the
        // mouse moves away from 0.
        _tempKeyframe.gameObject.SetActive(position != 0);
      }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      // The click counts only while the preview is visible, so no keyframe is added at position 0
      // or after a drag has hidden the preview.
      if (_tempKeyframe.gameObject.activeSelf && eventData.button == PointerEventData.InputButton.Left)
        _item.AddKeyframeAtMousePosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
      IsTempKeyframeEnabled = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      // Forwards the press up the parent hierarchy.
      transform.ExecuteParentHierarchy(eventData, ExecuteEvents.pointerDownHandler);
    }
  }
}
