/*
 * Axis and hierarchy helpers for snapping.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Snapping
{
    public static class SnappingUtil
    {
        public static Axis OtherAxis(Axis axis)
        {
            return axis.Other2D();
        }

        public static ItemBase GetSharedParent(ItemBase a, ItemBase b)
        {
            // A direct parent-child pair uses the parent and siblings use their common parent;
            // anything else falls back to the first item's artboard.
            if (a.Parent == b) return b;
            if (b.Parent == a) return a;
            return a.Parent == b.Parent ? a.Parent : a.ParentArtboard;
        }
    }
}
