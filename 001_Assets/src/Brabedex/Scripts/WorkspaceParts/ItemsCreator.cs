/*
 * Runs the placement mode for new rectangles and text items. Starting a creation either creates
 * the item at once, when the immediate-create key is held, or enters creation mode with the
 * processor's cursor and the workspace target manager switched on. In that mode Update cancels on
 * the cancel button or keys and otherwise places one item per main-button press. Holding the
 * multiselect key keeps the mode on for further placements until that key is released.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.MouseCursors;
using static Assets.Brabedex.Scripts.MouseCursors.Cursors;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using static Assets.Telriren.UnityUtils.UnityConstants.MouseButtonExtensions;
using static Assets.Telriren.UnityUtils.UnityExtensions.KeyCodeExtensions;
using static Assets.Telriren.UnityUtils.UnityExtensions.RectTransformExtensions;
using static Assets.Telriren.UnityUtils.UnityExtensions.Vector2Extensions;
using static Assets.Telriren.UnityUtils.Extensions.CollectionExtensions;

namespace Brabedex.Scripts.WorkspaceParts
{
    /// <summary>
    /// Create new artboard elements
    /// </summary>
    public class ItemsCreator : RectTransformBehaviour
    {
        private Workspace _workspace;
        private readonly RectangleCreator _rectangle = new RectangleCreator();
        private readonly TextCreator _text = new TextCreator();
        /// <summary>
        /// Re-armed only while the main button is up, so holding the button down places one item,
        /// not one per frame.
        /// </summary>
        private readonly Flag _canCreateItem = new Flag(true);

        public bool IsCreationMode { get; private set; }
        /// <summary>
        /// Set after a placement made with the multiselect keys held; releasing those keys then
        /// ends the mode.
        /// </summary>
        private bool _isMulticreation;

        private ItemCreatorProcessorBase _currentProcessor;

        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponent<Workspace>();
        }

        public void StartCreateRectangle()
        {
            StartCreation(_rectangle);
        }

        public void StartCreateText()
        {
            StartCreation(_text);
        }

        private void StartCreation(ItemCreatorProcessorBase processor)
        {
            if (ControlsConstants.CreateImmediateObject.IsAnyKey())
            {
                processor.CreateImmediate(_workspace);
                return;
            }
            
            _currentProcessor = processor;
            Cursors.Current = _currentProcessor.Cursor;
            IsCreationMode = true;
            // Target tracking starts from the selected artboard, and ProcessButtonPress reads the
            // resulting TargetArtboard.
            _workspace.TargetManager.Enable(_workspace.SelectedArtboard);
        }

        public void Update()
        {
            if (IsCreationMode)
            {
                // The cancel checks come first, so a cancel in the same frame as a click wins over
                // the click.
                if ((_isMulticreation && !ControlsConstants.MultiselectKeys.IsAnyKey()) ||
                    ControlsConstants.CancelItemCreationButton.IsPressed() ||
                    ControlsConstants.CancelItemCreationKeys.IsAnyKey())
                    ExitCreationMode();
                else
                {
                    var isButtonPressed = ControlsConstants.MainButton.IsPressed();
                    if (isButtonPressed && _canCreateItem.Use())
                        ProcessButtonPress();
                    else if (!isButtonPressed) _canCreateItem.SetOn();
                }
            }
        }

        public void LateUpdate()
        {
            if (IsCreationMode)
                Cursors.Current = _currentProcessor.Cursor;
        }

        private void ProcessButtonPress()
        {
            if (_workspace.TargetArtboard != null)
            {
                // Keeps only selected items that are not artboards and belong to the target
                // artboard.
                var topSelected = _workspace.Selection.SelectedItems.
                    Select(s => s.Item).
                    Where(i => i.ItemType != ItemType.Artboard && i.ParentArtboard == _workspace.TargetArtboard).
                    ToList();
                var selectedItem = topSelected.IsEmpty()
                    ? null
                    : GroupingUtil.GetTopSelectedItem(topSelected);

                // With such a selection, the new item goes into the parent of the top selected
                // item, after it; otherwise it goes straight into the target artboard.
                var parent = selectedItem?.Parent ?? _workspace.TargetManager.TargetArtboard;

                // The mouse position is taken in the parent's Children space and rounded to whole
                // units.
                _currentProcessor.CreateItem(_workspace, parent, selectedItem,
                    parent.Children.GetLocalMousePosition(null).Round());

                _isMulticreation = ControlsConstants.MultiselectKeys.IsAnyKey();
                if (!_isMulticreation) ExitCreationMode();
            }
            else
                ExitCreationMode();
        }

        private void ExitCreationMode()
        {
            _isMulticreation = false;
            IsCreationMode = false;
            Cursors.Current = null;
            // Undoes everything StartCreation switched on.
            _workspace.TargetManager.Disable();
        }
    }
}
