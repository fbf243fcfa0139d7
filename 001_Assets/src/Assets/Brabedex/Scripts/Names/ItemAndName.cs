namespace Assets.Brabedex.Scripts.Names
{
    /// <summary>
    /// Remembers an item's name in its names so that it can be given back later
    /// </summary>
    public class ItemAndName
    {
        private readonly UniqueNames _names;
        private readonly string _name;

        public INamedItem Item { get; }

        public ItemAndName(UniqueNames names, INamedItem item)
        {
            _names = names;
            Item = item;
            _name = item.ItemName;
        }

        public void Apply()
        {
            _names.RenameItem(Item, _name);
        }
    }
}
