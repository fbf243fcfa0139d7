using System.Collections.Generic;

namespace Assets.Brabedex.Scripts.Names
{
    /// <summary>
    /// Items by their names; an item whose name is taken gets the next free one
    /// </summary>
    public class UniqueNames
    {
        protected readonly SortedList<string, INamedItem> Items =
            new SortedList<string, INamedItem>(new NamesComparer());

        public void AddItem(INamedItem item)
        {
            if (Items.ContainsKey(item.ItemName))
            {
                item.ItemName = NameUtil.GetNextName(Items, item.ItemName);
            }
            Items.Add(item.ItemName, item);
        }

        public INamedItem GetItem(string itemName)
        {
            INamedItem item;
            return Items.TryGetValue(itemName, out item) ? item : null;
        }

        public void RemoveItem(INamedItem item)
        {
            Items.Remove(item.ItemName);
        }

        /// <summary>
        /// Gives the item a new name. An other item that holds the name gets the next free one.
        /// </summary>
        /// <returns>The other item with its name before, or null if the name was free</returns>
        /// <exception cref="NamesException.ItemDoesNotExist">Thrown when item isn't in these names</exception>
        public ItemAndName RenameItem(INamedItem item, string newName)
        {
            if (GetItem(item.ItemName) != item)
            {
                throw new NamesException.ItemDoesNotExist(item.ItemName);
            }
            Items.Remove(item.ItemName);

            ItemAndName replaced = null;
            var other = GetItem(newName);
            if (other != null)
            {
                replaced = new ItemAndName(this, other);
                Items.Remove(other.ItemName);
            }

            item.ItemName = newName;
            Items.Add(item.ItemName, item);
            if (other != null)
            {
                AddItem(other);
            }
            return replaced;
        }

        public void Clear()
        {
            Items.Clear();
        }
    }
}
