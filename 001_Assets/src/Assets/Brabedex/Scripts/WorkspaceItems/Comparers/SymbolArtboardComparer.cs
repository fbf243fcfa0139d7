using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Brabedex.Scripts.Serialization.Items;

namespace Assets.Brabedex.Scripts.WorkspaceItems.Comparers
{
    /// <summary>
    /// Compares the artboards that two symbol items show: they can be the same only while both
    /// items show the same symbol, and then they are the same when their names are.
    /// </summary>
    public class SymbolArtboardComparer : IPropertyComparer
    {
        public bool IsEqualByItem(ItemBase source, ItemBase target)
        {
            return ((SymbolItem)source).SymbolData == ((SymbolItem)target).SymbolData;
        }

        public bool IsEqual(object sourceValue, object targetValue)
        {
            return ((ArtboardReference)sourceValue).ArtboardName == ((ArtboardReference)targetValue).ArtboardName;
        }
    }
}
