/*
 * Lets a sequence of strings be joined in method-call style; this passes the items and the
 * separator to string.Join.
 */
using System.Collections.Generic;

namespace Assets.Telriren.UnityTools.UnityExtensions
{
    public static class IEnumerableExtensions
    {
        public static string Join(this IEnumerable<string> items, string separator)
        {
            return string.Join(separator, items);
        }
    }
}
