using System.Collections.Generic;

namespace Assets.Externals.Telriren.UnityUtils.Extensions
{
    public static class ItemListExtensions
    {
        // A list that holds just this item.
        public static List<T> ToOneItemList<T>(this T item)
        {
            return new List<T> { item };
        }
    }
}
