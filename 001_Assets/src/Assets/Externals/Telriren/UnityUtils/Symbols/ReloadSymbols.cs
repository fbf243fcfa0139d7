/*
 * Captures the symbol being edited when it is constructed. On disposal it re-enters editing of
 * that same symbol through the workspace, so a using block restores the edit target.
 */
using System;
using Assets.Brabedex.Scripts.UI;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
  public class ReloadSymbols : IDisposable
  {
    private readonly Workspace _workspace;
    private readonly Brabedex.Scripts.Serialization.Symbols.SymbolData _currentData;
    private readonly bool _shouldReloadCurrent;

    public ReloadSymbols(Workspace workspace)
    {
      _workspace = workspace;
      _currentData = _workspace.Current.Data;
      // If the current symbol had no data at construction, Dispose does nothing.
      _shouldReloadCurrent = _currentData != null;
    }

    public void Dispose()
    {
      if (_shouldReloadCurrent)
      {
        _workspace.ForceEditSymbol(_currentData.GetSymbol());
      }
    }
  }
}
