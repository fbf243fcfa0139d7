/*
 * Dropdown for choosing the preview cursor. Its toggle shows or hides the sibling "Cursors" list.
 * Turning an item on copies that item's sprites into this control's icon and sends its cursor type
 * to the parent PreviewPanel. Start selects the first item. Update closes the list when a mouse
 * button is down outside both the list and this control.
 */
using System.Linq;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Brabedex.Scripts.Preview
{
  public class PreviewCursorSwitcher : ToggleParts
  {
    private RectTransform _cursors;
    private List<PreviewCursorItem> _items;
    public PreviewCursorType SelectedCursorType { get; private set; }
    private ButtonIcon _icon;
    private PreviewPanel _panel;

    protected override void Awake()
    {
      base.Awake();

      _panel = GetComponentInParent<PreviewPanel>();
      _cursors = this.GetComponentInSibling<RectTransform>("Cursors");
      _icon = this.GetComponentInChildren<ButtonIcon>("Icon");

      Toggle.onValueChanged.AddListener(OnToggleChange);
      // The listener is attached first, so switching off here also hides the list; a toggle that
      // is already off fires no event.
      Toggle.isOn = false;

      _items = _cursors.GetComponentsInChildren<PreviewCursorItem>().ToList();

      foreach (PreviewCursorItem item in _items)
      {
        // Items are initialized before Start selects one, because SetSelectedItem reads
        // item.Arrow.
        item.Initialize();
        item.Toggle.onValueChanged.AddListener(v => OnItemToggleChange(item, v));
      }
    }

    protected override void Start()
    {
      base.Start();
      // This needs at least one item. If that item is already on, no change event fires and
      // nothing is selected.
      _items.First().Toggle.isOn = true;
    }

    private void OnToggleChange(bool value)
    {
      RefreshCursorsVisible();
    }

    private void RefreshCursorsVisible()
    {
      _cursors.gameObject.SetActive(Toggle.isOn);
    }

    public void Update()
    {
      bool shouldHide = Toggle.isOn &&
        InputUtil.AnyMouseButton() &&
          !_cursors.ContainsCurrentMousePoint() &&
          !RectTransform.ContainsCurrentMousePoint();
      if (shouldHide)
        Toggle.isOn = false;
    }

    private void OnItemToggleChange(PreviewCursorItem item, bool value)
    {
      // Only the item being switched on updates the selection; the matching off events are
      // ignored.
      if (!value)
        return;

      SetSelectedItem(item);
    }

    private void SetSelectedItem(PreviewCursorItem item)
    {
      // Copying goes by the item's sprite count, so _icon.Sprites must be at least that long.
      for (int i = 0; i < item.Arrow.Sprites.Length; i++)
      {
        Sprite sprite = item.Arrow.Sprites[i];
        _icon.Sprites[i] = sprite;
      }
      SelectedCursorType = item.Cursor;
      _panel.CursorType = SelectedCursorType;
    }
  }
}
