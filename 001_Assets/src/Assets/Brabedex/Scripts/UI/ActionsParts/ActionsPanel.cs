/*
 * Builds the action list once in Awake, with one toggle per ActionType and a spacer after the end
 * of each group. Each Refresh then adds pooled toggles for the selected symbol's events and
 * updates which built-in toggles can be used. Actions calls Refresh and FitToScreen when the panel
 * opens, and calls Dim when a drag starts. Setting IsVisible to true restores full opacity.
 */
using System;
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.UI.Common;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{

    public class ActionsPanel : RectTransformBehaviour
    {
        /// <summary>
        /// Opacity used while a drag is running. It is reset to 1 whenever the panel is made
        /// visible.
        /// </summary>
        private const float DimAlpha = 0.5f;
        /// <summary>
        /// Used for both the width and the height of each spacer.
        /// </summary>
        public float SpacerHeight = 6f;

        private readonly List<ActionToggle> _toggles = new List<ActionToggle>();
        private ActionToggle _defaultToggle;
        private Workspace _workspace;
        private CanvasGroup _canvasGroup;
        private GameObject _separator;
        private OneTimePool<ActionToggle> _symbolActionsPool;
        /// <summary>
        /// A spacer follows each of these types, which visually splits the toggles into groups.
        /// </summary>
        private static readonly ActionType[] SpaceAfter = { ActionType.LongPress, ActionType.DragEnd, ActionType.ScrollEnd, ActionType.HoverOut, ActionType.Auto };
        /// <summary>
        /// Toggles for these types can be used only when the selection has scrolling enabled;
        /// DragActions play the same role for dragging.
        /// </summary>
        private static readonly ActionType[] ScrollActions = { ActionType.ScrollBegin, ActionType.ScrollEnd, ActionType.ScrollRelease };
        private static readonly ActionType[] DragActions = { ActionType.DragBegin, ActionType.DragEnd };

        public ActionToggle ClickToggle { get; private set; }

        public override bool IsVisible
        {
            get { return base.IsVisible; }
            set
            {
                base.IsVisible = value;
                if (value && _canvasGroup != null)
                    _canvasGroup.alpha = 1;
            }
        }

        private ActionToggle _togglePrototype;
        private Vector2 _initialPosition;

        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponentInParent<Workspace>();
            _canvasGroup = GetComponent<CanvasGroup>();
            // The first ActionToggle child serves as a hidden prototype. Both the built-in toggles
            // and the pooled symbol toggles are cloned from it.
            _togglePrototype = GetComponentInChildren<ActionToggle>();
            _togglePrototype.IsVisible = false;
            _symbolActionsPool = new OneTimePool<ActionToggle>(_togglePrototype, transform);
            transform.Find("Spacer").gameObject.Destroy();
            _separator = transform.Find("SeparatorContainer").gameObject;

            // Toggles appear in the order of DefaultTypes, and each label is the enum name.
            foreach (var type in ActionTypes.DefaultTypes)
            {
                var toggle = _togglePrototype.InstantiateThis(transform);
                toggle.ActionId = new ActionId(type);
                toggle.IsVisible = true;
                toggle.SetText(type.ToString());
                _toggles.Add(toggle);
                if (SpaceAfter.Contains(type))
                {
                    Spacer.Instantiate(transform).Size = new Vector2(SpacerHeight, SpacerHeight);
                }
            }
            // Actions.OnBeginDrag uses this toggle when a drag starts without a toggle being
            // pressed.
            ClickToggle = _toggles.Find(t => t.ActionId == ActionType.Click);
            _defaultToggle = _toggles.Find(t => t.ActionId == ActionType.Default);
            // FitToScreen always starts from this stored position, so its offsets never pile up
            // across openings.
            _initialPosition = RectTransform.localPosition;
        }

        public void FitToScreen()
        {
            RectTransform.localPosition = _initialPosition;
            // The layout is rebuilt first, so the measured bounds reflect the current number of
            // toggles.
            LayoutRebuilder.ForceRebuildLayoutImmediate(RectTransform);
            // The panel is kept inside its grandparent's rect.
            var parent = (RectTransform)RectTransform.parent.parent;
            var panelBounds = RectTransform.GetBoundsIn(parent);
            var offset = Vector2.zero;

            // Bottom and left overflow are pushed back in first. The top and right checks run
            // afterwards and replace those offsets when both sides overflow. For example, with a
            // parent 300 wide, a panel with x = 250 and width 100 has its right edge at 350, so
            // offset.x = -50.
            var bottom = panelBounds.y;
            if (bottom < 0)
                offset.y = -bottom;
            var left = panelBounds.x;
            if (left < 0)
                offset.x = -left;
            var top = panelBounds.y + panelBounds.height;
            if (top > parent.rect.height)
                offset.y = parent.rect.height - top;
            var right = panelBounds.x + panelBounds.width;
            if (right > parent.rect.width)
                offset.x = parent.rect.width - right;

            RectTransform.AddLocalPosition(offset);
        }

        protected override void Start()
        {
            base.Start();
        }

        public void Refresh(ItemBase selection)
        {
            CreateSymbolToggles(selection);
            RefreshTogglesStates(selection);
        }

        private void CreateSymbolToggles(ItemBase item)
        {
            _symbolActionsPool.HideRedundantItems();
            var symbolItem = item as SymbolItem;
            // No symbol, or a symbol with no events, means no symbol toggles and no separator.
            if (symbolItem == null || symbolItem.SymbolData.GetSymbol().Events.IsEmpty)
            {
                _separator.SetActive(false);
                return;
            }
            _separator.SetActive(true);
            // Only valid transitions among the symbol's events get a toggle, and each toggle
            // starts off.
            foreach (var symbolEvent in symbolItem.SymbolData.GetSymbol().Events.GetValidTransitions())
            {
                var toggle = _symbolActionsPool.Get();
                var actionId = new ActionId(symbolEvent);
                toggle.ActionId = actionId;
                toggle.SetText(actionId.Text);
                toggle.transform.SetSiblingIndex(_symbolActionsPool.Count - 1);
                toggle.IsOn = false;
            }
            _symbolActionsPool.HideRedundantItems();
        }

        private void RefreshTogglesStates(ItemBase selection)
        {
            // Default is offered only when the selection's parent symbol is not the workspace
            // root. This matches Actions, which shows the external output view only outside the
            // root.
            _defaultToggle.IsVisible = selection.ParentSymbol != _workspace.Root;
            foreach (var toggle in _toggles)
            {
                if (ContainsType(ScrollActions, toggle))
                {
                    toggle.Toggle.interactable = selection.IsScrollEnabled;
                }
                else if (ContainsType(DragActions, toggle))
                {
                    toggle.Toggle.interactable = selection.IsDragEnabled;
                }
                // Every built-in toggle is switched off on each refresh, so no toggle stays on
                // from the last drag.
                toggle.IsOn = false;
            }
        }

        private static bool ContainsType(ActionType[] list, ActionToggle toggle)
        {
            // Type is nullable. A toggle without a type never matches either list and keeps its
            // current interactable state.
            return toggle.ActionId.Type != null && list.Contains(toggle.ActionId.Type.Value);
        }

        public void Dim()
        {
            _canvasGroup.alpha = DimAlpha;
        }
    }
}
