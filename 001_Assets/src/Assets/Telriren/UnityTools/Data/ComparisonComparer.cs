/*
 * Adapts a Comparison<T> delegate to IComparer<T>, so APIs that take a comparer can use a lambda.
 * Compare passes both arguments to the stored delegate and returns its result unchanged.
 */
using System;
using System.Collections.Generic;

namespace Assets.Telriren.UnityTools.Data
{
    public class ComparisonComparer<T> : IComparer<T>
    {
        private readonly Comparison<T> _comparison;

        public ComparisonComparer(Comparison<T> comparison)
        {
            _comparison = comparison;
        }

        public int Compare(T x, T y)
        {
            return _comparison(x, y);
        }
    }
}
