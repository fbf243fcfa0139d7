/*
 * Holds the keyframes selected in the bindings editor. This selection excludes the workspace's own
 * selection: selecting a keyframe clears the workspace selection, and a non-empty workspace
 * selection clears this list. Every change raises SelectionChangedEvent, which keyframe views use
 * to refresh their selected state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Bindings.Selection
{
  public class BindingsSelection
  {
    public event Action SelectionChangedEvent;

    private readonly Workspace _workspace;
    
    public readonly List<BindingKeyframe> SelectedItems = new List<BindingKeyframe>();

    public BindingsSelection(Workspace workspace)
    {
      _workspace = workspace;
      _workspace.Selection.SelectionChangeEvent += OnWorkspaceSelectionChange;
    }

    public bool IsEmpty => SelectedItems.IsEmpty();

    private bool IsMultiselect => ControlsConstants.MultiselectKeys.IsAnyKey();

    /// <summary>
    /// Without a multiselect key held, the selection is replaced by this one keyframe. With one
    /// held, the keyframe is toggled in or out of the list.
    /// </summary>
    public void Select(BindingKeyframe data)
    {
      if (!IsMultiselect)
      {
        DoClearSelection();
        SelectedItems.Add(data);
      }
      else if (SelectedItems.Contains(data)) SelectedItems.Remove(data);
      else SelectedItems.Add(data);

      // OnWorkspaceSelectionChange clears this list only when the workspace selection is not
      // empty.
      _workspace.Selection.ClearSelection();
      SelectionChangedEvent.Dispatch();
    }

    public void ClearSelection()
    {
      DoClearSelection();
      SelectionChangedEvent.Dispatch();
    }

    private void DoClearSelection()
    {
      SelectedItems.Clear();
    }

    private void OnWorkspaceSelectionChange()
    {
      if (!_workspace.Selection.IsEmpty) ClearSelection();
    }
  }
}
