/*
 * Base behaviour for a clickable transition view. It links a TransitionBase to the workspace's
 * selection, popups and visibility. Initialize sets the transition and workspace and hooks
 * ActionsChangeEvent; until then TryRefresh does nothing. Position updates go through a dirty flag
 * that starts set. Subclasses do the drawing in DoUpdatePosition when LateUpdate or
 * UpdatePositionImmediate finds the flag set. Showing or hiding the view moves it under a
 * different parent transform.
 */
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Brabedex.Scripts.UI.Styles;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
   public abstract class TransitionViewBase : RectTransformBehaviour, IPointerClickHandler, 
      IPointerDownHandler, ISelectableTransition
   {
      /// <summary>
      /// Starts set, so the first refresh after Initialize positions the view without an explicit
      /// SetPositionDirty.
      /// </summary>
      private readonly Flag _isDirty = new Flag(true);
      private bool _isSelected;

      public abstract Symbol Symbol { get; }

      public TransitionBase Transition { get; private set; }

      protected Workspace Workspace { get; private set; }

      public virtual bool DeselectWithActions => false;

      protected TransitionIcons Icons { get; private set; }

      public bool IsSelected
      {
         get { return _isSelected; }
         set
         {
            if(_isSelected == value) return;
            _isSelected = value;
            Colors.IsSelected = value;
            OnSelectedChange();
            // Moving the view to the last sibling draws it above the other transitions under the
            // same parent.
            BringToFront();
         }
      }

      public override bool IsVisible
      {
         get { return base.IsVisible; }
         set
         {
            if(IsVisible == value) return;
            var parent = GetParentTransform(value);
            // Passing false keeps the local position, rotation and scale when the parent changes.
            transform.SetParent(parent, false);
            base.IsVisible = value;
         }
      }

      /// <summary>
      /// Visible views go under the workspace's Transitions object. Hidden ones go to their
      /// symbol's Transitions holder, or to DeletedItems when Symbol is null.
      /// </summary>
      private Transform GetParentTransform(bool isVisible) {
         if (isVisible) return Workspace.Transitions.transform;
         if (Symbol != null) return Symbol.Transitions;
         return Workspace.DeletedItems;
      }

      protected ColorsList Colors { get; private set; }

      protected override void Awake() {
         base.Awake();
         Colors = new ColorsList(this);
      }

      public virtual void UpdatePositionImmediate() {
         SetPositionDirty();
         TryRefresh();
      }

      public void SetPositionDirty() {
         _isDirty.SetOn();
      }

      public void LateUpdate() {
         TryRefresh();
      }

      protected override void OnEnable() {
         base.OnEnable();
         // A view that was disabled may have missed moves, so it recomputes on the next refresh.
         SetPositionDirty();
      }

      protected virtual void TryRefresh() {
         if(Transition == null) return;
         if(_isDirty.Use()) DoUpdatePosition();
      }

      public List<ItemActionBase> GetValidActions() {
         return Transition.GetValidActions();
      }

      public virtual void Destroy() {
         gameObject.Destroy();
      }

      protected virtual void Initialize(Workspace workspace, TransitionBase transition) {
         Workspace = workspace;
         Transition = transition;
         Transition.ActionsChangeEvent += OnActionsChange;
         Icons = new TransitionIcons(transform);
         Icons.Initialize(workspace);
      }

      private void OnActionsChange() {
         RefreshActions();
         RefreshVisibility();
      }

      public void OnPointerClick(PointerEventData eventData) {
         // Clicks do nothing while bindings are being edited. Otherwise a click toggles selection,
         // and the actions popup opens only when the view becomes selected.
         if (Workspace.IsEditingBindings) return;
         if (!IsSelected) {
            Workspace.Selection.SelectTransition(this);
            ShowTransitionPopup();
         }
         else Workspace.Selection.DeselectTransition();
      }

      protected virtual void ShowTransitionPopup() {
         Workspace.Popups.TransitionActions.Show(this, RectTransform);
      }

      /// <summary>
      /// Even though it is empty, the handler claims the pointer-down event, so parent objects do
      /// not receive it.
      /// </summary>
      public void OnPointerDown(PointerEventData eventData) {}
      
      public virtual void RefreshActions() {
         RefreshVisibility();
         // A selected transition that became invalid is deselected so the selection never points
         // at a hidden view.
         if(IsSelected && !Transition.IsValid) Workspace.Selection.DeselectTransition();
      }

      public void RefreshVisibility() {
         // The view is visible only when the transition is valid and the workspace is showing this
         // view's symbol.
         IsVisible = Transition.IsValid && Workspace.Current == Symbol;
      }

      public void BringToFront() {
         RectTransform.SetAsLastSibling();
      }

      protected abstract void OnSelectedChange();

      protected abstract void DoUpdatePosition();
   }
}
