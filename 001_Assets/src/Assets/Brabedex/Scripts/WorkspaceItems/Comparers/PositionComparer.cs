using System;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.WorkspaceItems.Comparers
{
    /// <summary>
    /// Compares coordinates and sizes: values closer than the rounding error of a layout are equal.
    /// </summary>
    public class PositionComparer : IPropertyComparer
    {
        public bool IsEqualByItem(ItemBase source, ItemBase target)
        {
            return true;
        }

        public bool IsEqual(object sourceValue, object targetValue)
        {
            return Convert.ToSingle(sourceValue).FuzzyEquals(Convert.ToSingle(targetValue));
        }
    }
}
