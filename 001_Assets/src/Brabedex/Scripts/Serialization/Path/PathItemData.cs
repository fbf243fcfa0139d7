using System;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.WorkspaceParts;

namespace Brabedex.Scripts.Serialization.Path
{
    /// <summary>
    /// One step of the path of edited symbols: the symbol by name, its selected artboard by name and
    /// where the workspace was scrolled to
    /// </summary>
    [Serializable]
    [JsonTypeName("PathItem")]
    public class PathItemData
    {
        public string Symbol;
        public string SelectedArtboard;
        public ScrollPosition ScrollPosition;

        public PathItemData()
        {
        }

        public PathItemData(PathItem item)
        {
            Symbol = item.Symbol.Name;
            SelectedArtboard = item.SelectedArtboard?.ItemName;
            ScrollPosition = item.ScrollPosition;
        }

        public PathItem Deserialize(Workspace workspace)
        {
            var symbol = workspace.Symbols.FindByName(Symbol);
            var artboard = SelectedArtboard != null ? symbol.GetSymbol().GetArtboard(SelectedArtboard) : null;
            return new PathItem(workspace, symbol, artboard, ScrollPosition);
        }
    }
}
