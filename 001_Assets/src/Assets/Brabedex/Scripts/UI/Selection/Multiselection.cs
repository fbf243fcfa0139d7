/*
 * Selects items by dragging a frame over the workspace background. The items of an artboard that
 * the frame touches are selected; an artboard that the frame covers whole, or touches where none
 * of its items is, is selected itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.Selection
{
    public class Multiselection : BehaviourBase, IBeginDragHandler, IDragHandler, IEndDragHandler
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

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != (PointerEventData.InputButton) ControlsConstants.MainButton
                || _workspace.IsSelectionDisabled
                || _workspace.Current == null
                || eventData.pointerPressRaycast.gameObject != _workspace.Background.gameObject)
            {
                return;
            }
            _startWorld = ToWorld(eventData.pressPosition);
            IsSelecting = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (IsSelecting)
            {
                SelectArea(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (IsSelecting)
            {
                SelectArea(eventData);
                IsSelecting = false;
            }
        }

        private void SelectArea(PointerEventData eventData)
        {
            Vector3 end = ToWorld(eventData.position);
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
                var items = area.Contains(bounds.min) && area.Contains(bounds.max)
                    ? new List<ItemBase>()
                    : artboard.GetChildren().Where(i => !i.IsLocked && i.gameObject.activeInHierarchy && area.Overlaps(i.WorldBounds)).ToList();
                if (items.Count == 0)
                {
                    result.Add(artboard.Selectable);
                }
                else
                {
                    result.AddRange(items.Select(i => i.Selectable));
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
