/*
 * An immutable pair holding the action chosen in the replace-symbol flow and the existing symbol
 * that action affects. Symbol stays null when no existing symbol applies.
 */
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.Serialization.Symbols;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
  public class ReplaceSymbolData
  {
    public readonly ReplaceSymbolAction Action;
    public readonly SymbolData Symbol;

    public ReplaceSymbolData(SymbolData symbol, ReplaceSymbolAction action)
    {
      this.Symbol = symbol;
      Action = action;
    }
  }
}
