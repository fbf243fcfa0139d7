/*
 * Selects items by dragging a frame from the workspace background or from an artboard where no item
 * is under the pointer. The items of an artboard that
 * the frame touches are selected; an artboard is selected too when the frame covers it whole, or
 * touches it while it has no items (IsFullCoverSelect), after its items. The frame follows the
 * pointer from the press while the main button is held: no drag handler sits on the workspace,
 * whose children (the items' focus views) take their own presses and drags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityConstants;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.Selection
{
    public class Multiselection : BehaviourBase, IPointerDownHandler
    {
        private Workspace _workspace;
        private Vector3 _startWorld;
        private bool _isSelecting;

        public event Action<bool> SelectionStateChangeEvent;

        public bool IsSelecting
        {
            get { return _isSelecting; }
            private set
            {
                if (_isSelecting == value)
                {
                    return;
                }
                _isSelecting = value;
                SelectionStateChangeEvent?.Invoke(value);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponent<Workspace>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            GameObject pressed = eventData.pointerPressRaycast.gameObject;
            if (eventData.button != (PointerEventData.InputButton) ControlsConstants.MainButton
                || _workspace.IsSelectionDisabled
                || _workspace.Current == null
                || pressed != _workspace.Background.gameObject
                    && (_workspace.FocusManager.CurrentFocus != null || pressed.GetComponentInParent<Artboard>() == null))
            {
                return;
            }
            _startWorld = ToWorld(eventData.pressPosition);
            IsSelecting = true;
        }

        public void Update()
        {
            if (IsSelecting)
            {
                SelectArea(Input.mousePosition);
                IsSelecting = ControlsConstants.MainButton.IsPressed();
            }
        }

        private void SelectArea(Vector2 pointer)
        {
            Vector3 end = ToWorld(pointer);
            var area = Rect.MinMaxRect(Mathf.Min(_startWorld.x, end.x), Mathf.Min(_startWorld.y, end.y),
                Mathf.Max(_startWorld.x, end.x), Mathf.Max(_startWorld.y, end.y));
            _workspace.Selection.SelectItems(GetItemsIn(area));
        }

        private List<ISelectable> GetItemsIn(Rect area)
        {
            var result = new List<ISelectable>();
            foreach (Artboard artboard in _workspace.Current.Root.Artboards)
            {
                Rect bounds = artboard.WorldBounds;
                if (!area.Overlaps(bounds))
                {
                    continue;
                }
                var items = artboard.GetChildren().Where(i => !i.IsLocked && i.gameObject.activeInHierarchy && area.Overlaps(i.WorldBounds)).ToList();
                result.AddRange(items.Select(i => i.Selectable));
                if (!artboard.Selectable.IsFullCoverSelect || area.Contains(bounds.min) && area.Contains(bounds.max))
                {
                    result.Add(artboard.Selectable);
                }
            }
            return result;
        }

        private Vector3 ToWorld(Vector2 screenPoint)
        {
            Vector3 world;
            RectTransformUtility.ScreenPointToWorldPointInRectangle((RectTransform) transform, screenPoint,
                null, out world);
            return world;
        }
    }
}
