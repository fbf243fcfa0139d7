/*
 * Orders names by text base first and trailing number second, so Item9 sorts before Item10.
 * Different bases use invariant-culture string order.
 */
using System;
using System.Collections.Generic;

namespace Assets.Brabedex.Scripts.Names
{
    public class NamesComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            var first = NameUtil.GetBaseAndNumber(x);
            var second = NameUtil.GetBaseAndNumber(y);
            if (first.Item1 == second.Item1)
            {
                return first.Item2.CompareTo(second.Item2);
            }
            return string.Compare(first.Item1, second.Item1, StringComparison.InvariantCulture);
        }
    }
}
