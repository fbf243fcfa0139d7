/*
 * Receives symbol changes as old and new data, says whether an artboard should load, and receives
 * the loaded artboard.
 */
using Assets.Brabedex.Scripts.Serialization.Symbols;

namespace Brabedex.Scripts.Containers.Edit
{
    public interface ISymbolContainer
    {
        void OnSymbolChange(SymbolData oldSymbol, SymbolData newSymbol);
        bool ShouldLoadArtboard { get; }
        void OnLoadArtboard(Assets.Brabedex.Scripts.UI.Artboard artboard);
    }
}
