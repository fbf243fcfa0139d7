/*
 * Deletes the current selection when a delete key is pressed, or when DeleteSelection is called
 * directly, by turning it into an undoable command on the sibling Workspace component. A selected,
 * active transition takes priority over selected items, and items are reduced to their root items
 * first. While bindings are being edited, deleting the bound item or any ancestor of it is refused
 * with a notification.
 */
using Brabedex.Scripts.Commands.Transitions;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI
{
    public class DeleteManager : BehaviourBase
    {
        private Workspace _workspace;

        protected override void Awake()
        {
            base.Awake();

            _workspace = GetComponent<Workspace>();
        }

        /// <summary>
        /// Deletion is off whenever the selection blocks hotkeys, and this gate applies to both the
        /// key path and direct calls.
        /// </summary>
        public bool IsDeleteAllowed => !_workspace.Selection.IsHotkeysBlocked;

        public void Update()
        {
            if (ControlsConstants.DeleteKeys.IsAnyKeyDown())
            {
                DeleteSelection();
            }
        }

        public void DeleteSelection()
        {
            if (IsDeleteAllowed)
            {
                if (_workspace.Selection.SelectedTransition != null && _workspace.Selection.IsTransitionActive)
                {
                    // Only the transition's valid actions are deleted, and the transition
                    // selection is cleared after the command runs.
                    var command = new DeleteActionsCommand(_workspace, _workspace.Selection.SelectedTransition.GetValidActions());
                    _workspace.ExecuteCommand(command);
                    _workspace.Selection.ClearTransition();
                }
                else if (!_workspace.Selection.SelectedItems.IsEmpty())
                {
                    List<ItemBase> rootItems = GroupingUtil.GetRootItems(_workspace);
                    // For example, if the bound item sits inside a selected group, deleting the
                    // group would remove it, so a message is shown and the selection is kept.
                    if (_workspace.IsEditingBindings && HasBindingItem(rootItems))
                    {
                        _workspace.NotificationView.Show(Messages.Bindings.CannotDeleteXPleaseExitBindingsFirst.FormatThis(_workspace.Bindings.CurrentItem.ItemName));
                    }
                    else
                    {
                        var command = new DeleteItemsCommand(_workspace, rootItems);
                        _workspace.ExecuteCommand(command);
                        _workspace.Selection.ClearSelection();
                    }
                }
            }
        }

        private bool HasBindingItem(List<ItemBase> rootItems)
        {
            // Matches the bound item itself, or any root item whose node is a parent of the bound
            // item's node.
            return rootItems.Any(i => i == _workspace.Bindings.CurrentItem || i.Node.IsParentOf(_workspace.Bindings.CurrentItem.Node));
        }
    }
}
