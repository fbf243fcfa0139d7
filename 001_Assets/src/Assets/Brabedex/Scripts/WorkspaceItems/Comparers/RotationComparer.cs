/*
 * Both methods let any pair of items be compared, and IsEqual reduces the difference of the two
 * angles into one turn before testing it against either end of that turn.
 */
using System;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.WorkspaceItems.Comparers
{
    /// <summary>
    /// Compares angles in degrees: angles a whole turn apart are equal.
    /// </summary>
    public class RotationComparer : IPropertyComparer
    {
        private const float FullTurn = 360f;

        public bool IsEqualByItem(ItemBase source, ItemBase target)
        {
            return true;
        }

        public bool IsEqual(object sourceValue, object targetValue)
        {
            // Mathf.Repeat maps the difference into [0, 360): 10 and 370 give -360, which becomes
            // 0. A difference just under a turn, such as 359.9999, is caught by the second test.
            var difference = Mathf.Repeat(Convert.ToSingle(sourceValue) - Convert.ToSingle(targetValue), FullTurn);
            return difference.FuzzyEqualsZero() || difference.FuzzyEquals(FullTurn);
        }
    }
}
