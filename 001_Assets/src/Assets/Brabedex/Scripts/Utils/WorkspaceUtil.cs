/*
 * Helpers for placing new items: they choose the parent an insert goes into and a rounded local
 * position that centers the item in that parent, or at the view's center when that spot would be
 * off screen.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using System.Linq;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Utils
{
    public static class WorkspaceUtil
    {
        public static bool FuzzyEquals(float x, float y)
        {
            return MathExtensions.FuzzyEquals(x, y, WorkspaceConstants.MinMovementDifference);
        }
        
        public static GameObject CreateSymbolGameObject(string name)
        {
            return new GameObject("Symbol_" + name, typeof(RectTransform));
        }
        
        public static Vector2 GetInsertPosition(Workspace workspace, ItemBase item)
        {
            ItemBase parent = GetInsertItemParent(workspace);

            // The parent's rect center minus the item's pivot-to-center offset, corrected for the
            // children container's local offset, puts the item's center on the parent's center.
            Vector2 position = parent.RectTransform.rect.center - item.RectTransform.GetLocalCenterPivotOffset() - (Vector2)parent.Children.localPosition;

            Rect bounds = item.RectTransform.rect;
            bounds.position += position;
            Rect transformBounds = parent.Children.TransformBounds(bounds);
            // The candidate bounds are taken through the children container for the visibility
            // test; if they are off screen, the scrollable container's global center is converted
            // into the container's local space.
            if (!workspace.IsVisible(transformBounds))
            {
                position = parent.Children.InverseTransformPoint(workspace.ScrollableContainer.GlobalCenter);
            }

            return position.Round();
        }
        
        public static ItemBase GetInsertItemParent(Workspace workspace)
        {
            ItemBase selectedItem = workspace.Selection.SelectedItems.FirstOrDefault()?.Item;
            // Only the first selected item counts: a non-artboard selection inserts into its
            // parent, while an artboard or an empty selection uses the selected container's
            // artboard.
            if (selectedItem != null && selectedItem.ItemType != ItemType.Artboard)
            {
                return selectedItem.Parent;
            }
            
            return workspace.SelectedContainer.Artboard;
        }
    }
}
