/*
 * Sits beside the Workspace component and turns UI and hotkey requests into symbol work: creating,
 * duplicating, renaming with replace confirmation, deleting, breaking and entering symbols.
 * Rename, delete, break and entry go to the workspace's ExecuteCommand as command objects. Create
 * and duplicate go through operation objects built once in Awake. Editing keeps the document path
 * view and the workspace's current symbol in step: the path is updated first, and the workspace
 * switches only if the target differs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Symbols.Commands;
using Assets.Externals.Telriren.UnityUtils.Symbols.Operations;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
  public class SymbolsContoller : RectTransformBehaviour
  {
    private Workspace _workspace;
    private CreateSymbolOperation _createSymbol;
    private DuplicateSymbolOperation _duplicateSymbol;
    private DuplicateItemAndSymbolOperation _duplicateItemAndSymbol;

    public DocumentPathView Path { get; private set; }

    protected override void Awake()
    {
      base.Awake();
      _workspace = GetComponent<Workspace>();
      _createSymbol = new CreateSymbolOperation(_workspace);
      _duplicateSymbol = new DuplicateSymbolOperation(_workspace);
      _duplicateItemAndSymbol = new DuplicateItemAndSymbolOperation(_workspace);
      // The hotkey calls CreateSymbol, which applies the binding-mode and hotkey-block checks
      // itself.
      SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(CreateSymbol, ControlsConstants.CreateSymbol);
      // Path comes from a sibling component. TryExitSymbol, EditDocument and
      // EditSymbol(SymbolData) rely on it being found.
      Path = GetComponentInSibling<DocumentPathView>(false);
    }

    /// <summary>
    /// Returns false only when the dialog is cancelled. Otherwise the rename command carries the
    /// chosen action and any symbol being replaced.
    /// </summary>
    public async Task<bool> ReplaceSymbol(SymbolData data, string newName)
    {
      var replace = await ShowReplaceSymbolDialog(newName);
      if (replace.Action == ReplaceSymbolAction.Cancel) return false;
      var command = new RenameSymbolCommand(_workspace, data, newName, replace.Symbol, replace.Action);
      _workspace.ExecuteCommand(command);
      return true;
    }

    public void TryExitSymbol()
    {
      // At the document root there is nothing to go back to, so nothing runs.
      if (_workspace.Current != _workspace.Root)
      {
        Path.TryRunGoBackCommand();
      }
    }

    public async Task<ReplaceSymbolData> ShowReplaceSymbolDialog(string newName)
    {
      SymbolData oldSymbol = null;
      var action = ReplaceSymbolAction.NoSymbol;
      // The dialog appears only when the new name is already taken. For a free name the result is
      // NoSymbol with a null symbol.
      if (_workspace.Symbols.Contains(newName))
      {
        try
        {
          action = await _workspace.Dialogs.ReplaceSymbol.Show(newName);
          if (action != ReplaceSymbolAction.Cancel)
          {
            // The existing symbol is looked up after the dialog, and only for an answer other than
            // cancel.
            oldSymbol = _workspace.Symbols.FindByName(newName);
          }
        }
        catch (System.Exception ex)
        {
          UnityEngine.Debug.LogException(ex);
          // Dialog failures are logged and rethrown, so the awaiting caller still sees the
          // exception.
          throw;
        }
      }

      return new ReplaceSymbolData(oldSymbol, action);
    }

    protected override void Start()
    {
      base.Start();
    }

    /// <summary>
    /// As async void, callers cannot await it or observe its exceptions.
    /// </summary>
    public async void CreateSymbol()
    {
      // The binding-mode check is given a message and returns false to stop. A hotkey block stops
      // without one.
      if (!_workspace.ProcessIfNotInBindings("Can't create symbol while in binding mode")) return;
      if (_workspace.Selection.IsHotkeysBlocked) return;
      await _createSymbol.CreateSymbol();
    }

    public async Task DuplicateItemAndSymbol(SymbolItem item)
    {
      await _duplicateItemAndSymbol.Duplicate(item);
    }

    public void DuplicateSymbol(SymbolItem item)
    {
      Duplicate(item.SymbolData, item);
    }

    public void Duplicate(SymbolData symbol)
    {
      Duplicate(symbol, null);
    }

    /// <summary>
    /// Both public overloads end here. item is null when duplicating from data alone.
    /// </summary>
    private async void Duplicate(SymbolData symbol, SymbolItem item)
    {
      await _duplicateSymbol.Duplicate(symbol, item);
    }

    public void EditDocument()
    {
      Path.ClearToDocument();
      _workspace.EditRoot();
    }

    public Symbol EditSymbol(SymbolItem item)
    {
      return DoEditSymbol(item.SymbolData);
    }

    /// <summary>
    /// Unlike EditSymbol(SymbolItem), this overload updates the path view first: back to the
    /// document for the root's data, otherwise a path entry for the symbol. Nothing changes when
    /// the data is already current.
    /// </summary>
    public Symbol EditSymbol(SymbolData data)
    {
      if (_workspace.Current.Data != data)
      {
        if (data == _workspace.Root.Data)
        {
          Path.ClearToDocument();
        }
        else
        {
          Path.Edit(data);
        }
      }

      return DoEditSymbol(data);
    }

    /// <summary>
    /// Switches the workspace only when needed and returns the live Symbol for the data in either
    /// case.
    /// </summary>
    private Symbol DoEditSymbol(SymbolData data)
    {
      if (_workspace.Current.Data != data)
      {
        _workspace.Edit(data);
      }

      return data.GetSymbol();
    }

    public void DeleteSymbols(List<SymbolData> symbols)
    {
      var command = new DeleteSymbolsCommand(_workspace, symbols);
      _workspace.ExecuteCommand(command);
    }

    public void RunEditSymbolItemCommand(SymbolItem symbolItem)
    {
      // Both entry commands are refused while in binding mode.
      if (_workspace.Bindings.ShowNotificationIfInBindings()) return;
      var command = new EnterSymbolItemCommand(_workspace, symbolItem);
      _workspace.ExecuteCommand(command);
    }

    public void RunEditSymbolCommand(SymbolData symbol)
    {
      if (_workspace.Bindings.ShowNotificationIfInBindings()) return;
      var command = new EnterSymbolCommand(_workspace, symbol);
      _workspace.ExecuteCommand(command);
    }

    public void BreakSymbols()
    {
      // The break command runs only if at least one selected item is a symbol item.
      if (_workspace.Selection.SelectedItems.Contains(s => s.Item is SymbolItem))
      {
        _workspace.ExecuteCommand(new BreakSymbolCommand(_workspace));
      }
    }
  }
}
