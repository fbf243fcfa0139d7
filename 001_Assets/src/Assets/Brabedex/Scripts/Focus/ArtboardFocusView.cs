/*
 * Shows an artboard's edit container in focus: it keeps the name field in step with the artboard
 * and wires a resizer so that dragging resizes the artboard live and finishing records one resize
 * command. Instantiate creates the prefab under the workspace's focus views and runs Initialize.
 * Initialize sets Container and Artboard and hooks the resizer events. OnTransformStart saves the
 * artboard's size and position. OnTransform copies the view container's size and position onto the
 * artboard on each step. OnTransformEnd turns the saved and current state into a
 * ResizeArtboardsCommand.
 */
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.Transformations;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine;
using UnityUtils = Assets.Telriren.UnityUtils.UnityUtils;

namespace Assets.Brabedex.Scripts.Focus
{
    [ResourcesPath("Prefabs/UI/ArtboardFocusView")]
    public class ArtboardFocusView : FocusView
    {
        /// <summary>
        /// Saved at OnTransformStart; OnTransformEnd uses these two fields as the state from before
        /// the drag.
        /// </summary>
        private SizeAndOffset _initialSize;
        private Vector2 _initialPosition;

        public static ArtboardFocusView Instantiate(Workspace workspace, ArtboardEditContainer container)
        {
            // The cast is needed because Initialize is declared to return FocusView, though it
            // always returns this instance.
            return (ArtboardFocusView) ResourcesSingleton<ArtboardFocusView>.Instantiate(workspace.FocusViews).Initialize(workspace, container);
        }

        public ArtboardName ArtboardName { get; private set; }
        public Artboard Artboard { get; private set; }
        public ArtboardEditContainer Container { get; private set; }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();

            ArtboardName = GetComponentInChildren<ArtboardName>(true);
        }

        protected FocusView Initialize(Workspace workspace, ArtboardEditContainer container)
        {
            Container = container;
            // The container is initialized before its Artboard is read, stored and passed to the
            // base Initialize.
            container.Initialize();
            Artboard = container.Artboard;
            // Every later rename of the artboard rewrites the name field through RefreshName.
            container.Artboard.NameChangeEvent += i => RefreshName();
            base.Initialize(workspace, container.Artboard);

            ArtboardName.Initialize();
            
            RefreshName();

            // The resizer events feed the three handlers below; the minimum size is kept by the
            // resizer, not by these handlers.
            Resizer.Initialize(container.Artboard);
            Resizer.MinSize = Constants.WorkspaceConstants.MinArtboardSize;
            Resizer.TransformStart += OnTransformStart;
            Resizer.TransformEnd += OnTransformEnd;
            Resizer.TransformEvent += OnTransform;

            UpdateSizeAndPosition();

            return this;
        }

        /// <summary>
        /// Overridden as a no-op, so enabling or disabling leaves the resizer's parent unchanged
        /// here.
        /// </summary>
        protected override void SetResizerParent(bool isEnabled)
        {
        }

        private void OnTransformStart(TransformationRect transformationRect)
        {
            // These values are read back only in OnTransformEnd, so every drag must begin with
            // TransformStart for the command to get a valid starting state.
            _initialSize = new SizeAndOffset(Artboard);
            _initialPosition = Artboard.ArtboardPosition;
        }

        private void OnTransformEnd(TransformationRect transformationRect)
        {
            var container = Artboard.Container().ViewContainer;
            using (new UnityUtils.KeepLocalPosition(container.RectTransform))
            {
                // This is how far the view container moved during the drag, in local units, with z
                // dropped. For example, a start of (100, 50) and an end of (120, 40) give an
                // offset of (20, -10).
                var offset = (Vector2) (container.RectTransform.localPosition - Resizer.InitialObjectPosition);

                //Reset coordinates so the command can affect the layout group
                Artboard.ArtboardPosition = _initialPosition;

                // The command gets the saved size, the size reached during the drag and the
                // offset, so it can apply the resize or return to the starting state.
                Workspace.ExecuteCommand(new ResizeArtboardsCommand(Workspace,
                    Workspace.Current,
                    _initialSize,
                    new SizeAndOffset(Artboard),
                    offset), false);
            }
        }

        private void OnTransform(TransformationRect obj)
        {
            // The view container is what the resizer moves, so the artboard copies its size and
            // local position and then raises its change events. The events come after both values
            // are set, so listeners see the final size and position.
            Artboard.RectTransform.SetSizeWithCurrentAnchors(Container.ViewContainer.Size);
            Artboard.ArtboardPosition = Container.ViewContainer.RectTransform.localPosition;
            Artboard.DispatchDimensionChange();
            Artboard.DispatchBoundsChanged();
            // Transitions are moved on every step so they follow the artboard while it is dragged.
            Container.UpdateTransitionPositions();
        }

        private void RefreshName()
        {
            ArtboardName.InputField.text = Artboard.ItemName;
        }

        public void OnAddedToContainer(ArtboardViewContainer value)
        {
            // This sets the object the resizer moves; OnTransform and OnTransformEnd then read it
            // back through Container.ViewContainer.
            Resizer.SetTransformingObject(value.RectTransform);
        }
    }
}
