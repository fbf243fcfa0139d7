using Assets.Brabedex.Scripts.Serialization;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.WorkspaceItems.Comparers
{
    /// <summary>
    /// Compares anchors as points: anchors closer than the rounding error are equal.
    /// </summary>
    public class AnchorComparer : IPropertyComparer
    {
        public bool IsEqualByItem(ItemBase source, ItemBase target)
        {
            return true;
        }

        public bool IsEqual(object sourceValue, object targetValue)
        {
            return ((Vector2)(SerializableVector2)sourceValue).FuzzyEquals((SerializableVector2)targetValue);
        }
    }
}
