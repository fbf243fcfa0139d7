/*
 * Holds list and value helpers for snapping. Previous and Next step away from an index and return
 * the first item that satisfies a predicate, or default(T) if none is found. GetClosest picks
 * whichever of two optional values is nearer to a target.
 */
using System;
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Brabedex.Scripts.Utils
{
    public static class SnappingUtil
    {
        public static T Previous<T>(this IList<T> list, int index, Predicate<T> predicate)
        {
            return GetFollowingItem(list, index, -1, predicate);
        }
        public static T Next<T>(this IList<T> list, int index, Predicate<T> predicate)
        {
            return GetFollowingItem(list, index, 1, predicate);
        }


        /// <summary>
        /// If both values are missing, returns the input value. On a tie b wins, because the
        /// comparison is strict. For example, with value 5, a 3 and b 7 the result is 7.
        /// </summary>
        public static float GetClosest(float value, float? a, float? b)
        {
            if (!a.HasValue && !b.HasValue)
                return value;
            if (a.HasValue && b.HasValue)
                return (a.Value - value).Abs() < (b.Value - value).Abs() ? a.Value : b.Value;
            return a ?? b.Value;
        }
        
        static T GetFollowingItem<T>(IList<T> list, int index, int direction, Predicate<T> predicate)
        {
            T result = default(T);
            // Starts at the neighbour, so the item at the starting index itself is never tested.
            index += direction;
            while (index.IsBetween(0, list.Count - 1))
            {
                var item = list[index];
                if (predicate(item))
                {
                    result = item;
                    break;
                }
                index += direction;
            }
            return result;
        }
    }
}
