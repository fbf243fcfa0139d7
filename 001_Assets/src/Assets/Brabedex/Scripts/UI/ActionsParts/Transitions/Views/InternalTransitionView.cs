/*
 * Draws a transition between two items inside a symbol. An out thumb sits at the source, a line
 * runs to the target, and an arrow marks the target end. Initialize binds the thumb to the source
 * item and subscribes to size-related property changes on both ends, so a resize of either item
 * marks the position dirty. OnDestroy removes those subscriptions. Each position update recomputes
 * the endpoints from both rectangles and their thumb offsets. It then centers this view between
 * them and places the line, arrow and thumb. Every valid action uses the thumb as its view.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views.Lines;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    [ResourcesPath("Prefabs/UI/Actions/InternalTransitionView")]
    public class InternalTransitionView : TransitionViewBase
    {
        
        private SymbolTransitionPosition _positionData;
        private TransitionLine _line;
        private RectTransform _arrowIn;
        private InternalTransitionThumb _outThumb;

        public static InternalTransitionView Instantiate(Workspace workspace, SymbolItemTransition transition)
        {
            // Here the view is reparented to the transitions container before Initialize runs.
            InternalTransitionView transitionView = ResourcesSingleton<InternalTransitionView>.Instantiate(workspace.RootLayer.TempObjectsContainer);
            transitionView.RectTransform.SetParent(workspace.Transitions.RectTransform, false);
            transitionView.Initialize(workspace, transition);
            return transitionView;
        }

        public override Symbol Symbol => SymbolTransition?.Symbol;

        public override bool DeselectWithActions => true;

        private SymbolItemTransition SymbolTransition =>(SymbolItemTransition) Transition;

        protected override void Awake()
        {
            base.Awake();
            _line = GetComponentInChildren<TransitionLine>();
            _arrowIn = (RectTransform) transform.Find("ArrowIn");
            _outThumb = GetComponentInChildren<InternalTransitionThumb>();
        }

        /// <summary>
        /// Each handler added here must be removed in OnDestroy, or the items keep calling into a
        /// destroyed view.
        /// </summary>
        protected override void Initialize(Workspace workspace, TransitionBase transition)
        {
            base.Initialize(workspace, transition);
            _outThumb.Initialize(workspace, SymbolTransition.Source);
            SymbolTransition.Source.PropertyChangeEvent += OnItemPropertyChange;
            SymbolTransition.Target.PropertyChangeEvent += OnItemPropertyChange;
            // The thumb is taken out of the view's Colors set so that only its own
            // PlaceholderColors drives its look.
            Colors.Remove(_outThumb);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Guards cover a view destroyed before Initialize, or a transition whose items are
            // gone.
            if (SymbolTransition == null)
                return;
            if (SymbolTransition.Source != null)
                SymbolTransition.Source.PropertyChangeEvent -= OnItemPropertyChange;
            if (SymbolTransition.Target != null)
                SymbolTransition.Target.PropertyChangeEvent -= OnItemPropertyChange;
        }

        private void OnItemPropertyChange(ItemBase itemBase, ItemPropertyData itemPropertyData)
        {
            // Only properties that ItemUtil classifies as dimensions trigger a reposition; other
            // edits are ignored.
            if (ItemUtil.IsDimensionProperty(itemPropertyData))
                SetPositionDirty();
        }

        public override void RefreshActions()
        {
            base.RefreshActions();
            // All valid actions share the single out thumb as their view.
            foreach (var action in Transition.GetValidActions())
            {
                action.SetView(_outThumb);
            }
        }

        protected override void OnSelectedChange()
        {
            _line.IsSelected = IsSelected;
        }

        /// <summary>
        /// Unlike the artboard views, this override does not call the base DoUpdatePosition.
        /// </summary>
        protected override void DoUpdatePosition()
        {
            Icons.RefreshScale();
            // The target offset is negated, so the thumb offsets mirror each other at the two
            // ends.
            _positionData = TransitionViewUtils.GetRelativePosition(Workspace, 
                SymbolTransition.Source.RectTransform, 
                SymbolTransition.Target.RectTransform, 
                SymbolTransition.Source.TransitionThumbOffset, -SymbolTransition.Target.TransitionThumbOffset);
            
            // Midpoint of the endpoints; e.g. Start (0,0) and End (100,40) put the view at
            // (50,20).
            Vector2 position = (_positionData.End + _positionData.Start) / 2;
            
            RectTransform.position = position;
            // The line ends facing EndFaceDirection; the arrow uses the same direction, while the
            // out thumb uses the start's FaceDirection.
            _line.SetPoints(_positionData.Start, _positionData.End, _positionData.EndFaceDirection);
            
            TransitionViewUtils.PositionThumb(_arrowIn, _positionData.End, _positionData.EndFaceDirection);
            TransitionViewUtils.PositionThumb(_outThumb.RectTransform, _positionData.Start, _positionData.FaceDirection);
        }
    }
}
