using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public static class ItemBaseExtensions
    {
        /// <summary>
        /// Returns the next sibling of the current item that is not selected.
        /// </summary>
        public static ItemBase NextNotSelectedSibling(this ItemBase item)
        {
            while ((item = item.NextSibling) != null)
            {
                if (!item.Selectable.IsSelected)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the value of z-axis rotation relative to the world space.
        /// </summary>
        public static float GlobalRotation(this ItemBase item)
        {
            return item.RectTransform.rotation.eulerAngles.z;
        }

        /// <summary>
        /// Returns indices of object from current object to object in artboard component (as an artboard child).
        /// For the artboard item returns an empty list
        /// </summary>
        public static List<int> GetIndices(this ItemBase item)
        {
            var result = new List<int>();

            while (item.ItemType != ItemType.None)
            {
                result.Insert(0, item.Index);
                item = item.Parent;
            }

            return result;
        }

        public static FocusView GetFocusView(this ItemBase item)
        {
            return item.GetComponent<ItemEditContainer>().FocusView;
        }

    }
}
