/*
 * Holds one step of the edit path: a symbol, plus the artboard and scroll position last seen while
 * it was edited, so returning to it can restore the view. The parameterless constructor leaves
 * Symbol null for the root slot, which SetSymbol fills later. TryRefreshSavedPosition captures the
 * view only while this item's symbol is the one being edited, and RestorePosition applies what was
 * saved.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Brabedex.Scripts.Serialization.Path;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.WorkspaceParts;

namespace Assets.Brabedex.Scripts.EditPath
{
    public class PathItem
    {
        public SymbolData Symbol { get; private set; }
        public Artboard SelectedArtboard;
        public ScrollPosition ScrollPosition;

        public PathItem()
        {
        }
        
        public PathItem(SymbolData symbol)
        {
            Symbol = symbol;
        }

        public PathItem(SymbolItem item) : this(item.SymbolData)
        {
        }
        /// <summary>
        /// Used when rebuilding from saved data. A saved scroll position is bound to the workspace
        /// before it is used.
        /// </summary>
        public PathItem(Workspace workspace, SymbolData symbolData, Artboard artboard, ScrollPosition scrollPosition)
        {
            Symbol = symbolData;
            SelectedArtboard = artboard;
            ScrollPosition = scrollPosition;
            ScrollPosition?.Initialize(workspace);
        }

        public void SetSymbol(SymbolData data)
        {
            Symbol = data;
        }

        public void TryRefreshSavedPosition(Workspace workspace)
        {
            if (Symbol == workspace.Current.Data)
            {
                ScrollPosition = new ScrollPosition(workspace);
                SelectedArtboard = workspace.SelectedArtboard;
            }
        }

        public void RestorePosition(Workspace workspace)
        {
            ScrollPosition?.Apply();
            
            // With no saved artboard, the workspace keeps its current selection.
            if (SelectedArtboard != null)
            {
                workspace.SelectArtboard(SelectedArtboard, true);
            }
        }

        public PathItemData Serialize()
        {
            return new PathItemData(this);
        }
    }
}
