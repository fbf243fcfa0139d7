using Assets.Brabedex.Scripts.UI;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    /// <summary>
    /// An item's position, size, rotation and pivot before a transformation, and after it once
    /// SaveNewValues is called, to undo and redo it.
    /// </summary>
    public class ItemTransform : ItemPropertiesHolderBase
    {
        public ItemTransform(Item item) : base(item)
        {
            AddProperties(ItemProperty.X, ItemProperty.Y, ItemProperty.Width, ItemProperty.Height, ItemProperty.Rotation, ItemProperty.Anchor);
            SaveOldValues();
        }
    }
}
