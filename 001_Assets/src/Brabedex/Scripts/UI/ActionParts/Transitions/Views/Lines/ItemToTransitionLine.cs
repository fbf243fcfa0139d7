/*
 * Draws the line from a workspace item to its transition view, with an arrow thumb at the item
 * end. Initialize binds the workspace, item and transition, subscribes to the item's property
 * changes and positions the line immediately. Dimension changes set a dirty flag that Update and
 * LateUpdate check, so the line is recomputed at most once per check. Clicking the line toggles
 * selection of the item's actions and opens their popup, except while bindings are being edited.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views.Lines;
using Assets.Brabedex.Scripts.WorkspaceItems;
using JetBrains.Annotations;
using Brabedex.Scripts.UI.Styles;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines
{
    [ResourcesPath("Prefabs/UI/Actions/ItemToTransitionLine", false)]
    public class ItemToTransitionLine : TransitionLine, IPointerDownHandler, IPointerClickHandler, IActionView
    {
        /// <summary>
        /// Hides the base members so the shared instance and new copies come from this class's
        /// prefab, located through the ResourcesPath attribute.
        /// </summary>
        public new static ItemToTransitionLine Instance => ResourcesSingleton<ItemToTransitionLine>.Instance;

        public static new ItemToTransitionLine Instantiate(Transform parent)
        {
            return ResourcesSingleton<ItemToTransitionLine>.Instantiate(parent);
        }

        /// <summary>
        /// Set when the item's size or position properties change. ForceUpdatePosition also calls
        /// Use(), so a position forced from outside consumes a pending request as well.
        /// </summary>
        private readonly Flag _isDirty = new Flag();
        [CanBeNull]
        public ItemBase Item { get; private set; }


        public RectTransform ArrowOut { get; private set; }
        protected TransitionIcons Icons { get; set; }

        private TransitionViewBase _transition;
        [NotNull]
        private GraphicColors _colors;
        private Workspace _workspace;

        protected override void Awake()
        {
            _colors = GetComponentInChildren<GraphicColors>();
            LineWidth = 2;
            base.Awake();
            ArrowOut = (RectTransform)transform.Find("ArrowOut");
        }

        public void Initialize(Workspace workspace, ItemBase item, TransitionViewBase transition)
        {
            // A new TransitionIcons is built on every Initialize, including when a pooled line is
            // rebound.
            Icons = new TransitionIcons(transform);
            Icons.Initialize(workspace);
            _workspace = workspace;
            IsSelected = false;
            base.RefreshSelected();
            // Unsubscribes from the previously bound item first, so a reused line stops reacting
            // to the old item's changes.
            if (Item != null)
            {
                Item.PropertyChangeEvent -= OnItemPropertyChange;
            }
            Item = item;
            if (Item != null)
            {
                Item.PropertyChangeEvent += OnItemPropertyChange;
            }
            _transition = transition;
            ForceUpdatePosition();
        }

        private void OnItemPropertyChange(ItemBase itemBase, ItemPropertyData itemPropertyData)
        {
            // Only dimension properties mark the line dirty; other property changes are ignored.
            if (itemPropertyData.IsDimensionProperty())
            {
                _isDirty.SetOn();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Item != null)
            {
                Item.PropertyChangeEvent -= OnItemPropertyChange;
            }
        }

        public void Update()
        {
            TryUpdatePosition();
        }

        /// <summary>
        /// Checking in both Update and LateUpdate means a dimension change raised during another
        /// component's Update is still applied in the same frame.
        /// </summary>
        public void LateUpdate()
        {
            base.LateUpdate();
            TryUpdatePosition();
        }

        private void TryUpdatePosition()
        {
            if (_isDirty.Use())
            {
                ForceUpdatePosition();
            }
        }

        public void ForceUpdatePosition()
        {
            // Computes the start, end and facing direction from the item's rect, the transition's
            // world position and the item's thumb offset.
            var relativePositionData = TransitionViewUtils.GetRelativePosition(_workspace, Item.RectTransform, _transition.RectTransform.position,
                Item.TransitionThumbOffset);
            ForceUpdatePosition(relativePositionData, relativePositionData.FaceDirection);
        }

        /// <summary>
        /// This overload lets callers give a thumb direction that differs from the path's face
        /// direction.
        /// </summary>
        public void ForceUpdatePosition(TransitionPosition relativePositionData, Vector2 thumbDirection)
        {
            _isDirty.Use();
            // The root moves to the start point, the arrow is placed and turned there, the line
            // points are set, and the icons are rescaled to the new geometry.
            RectTransform.SetPositionXY(relativePositionData.Start);
            TransitionViewUtils.PositionThumb(ArrowOut, relativePositionData.Start, thumbDirection);

            SetPoints(relativePositionData.Start, relativePositionData.End, relativePositionData.FaceDirection);
            Icons.RefreshScale();
        }

        /// <summary>
        /// Replaces the base refresh: selection drives the colour state, and a selected line brings
        /// its transition view in front of the others.
        /// </summary>
        protected override void RefreshSelected()
        {
            _colors.IsSelected = IsSelected;
            if (IsSelected)
            {
                _transition.BringToFront();
            }
        }

        /// <summary>
        /// Even though it is empty, this handler makes the object claim pointer-down in Unity's
        /// event system, so the press is not passed up to parent handlers and the click lands here.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks are ignored while bindings are being edited.
            if (_workspace.IsEditingBindings)
            {
                return;
            }

            // Toggle: an unselected line selects its item's actions and anchors the actions popup
            // to this line; a selected one deselects.
            if (!Item.Actions.IsSelected)
            {
                _workspace.Selection.SelectTransition(Item.Actions);
                _workspace.Popups.TransitionActions.Show(Item.Actions, RectTransform);
            }
            else
            {
                _workspace.Selection.DeselectTransition();
            }
        }
    }
}
