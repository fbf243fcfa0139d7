/*
 * Records an item's local position when it is wrapped and moves the item by offsets measured from
 * that starting point, given either in the parent's local space or as a global vector. The
 * constructor registers X and Y as tracked properties and saves their old values, so
 * SetNewValuesOffset can then store the target X and Y for an offset.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.DragAndDrop
{
    public class ItemPositionHolder : ItemPropertiesHolderBase
    {
        public readonly Vector2 InitialPosition;

        public static int CompareOrder(ItemPositionHolder a, ItemPositionHolder b)
        {
            return GroupingUtil.CompareItemsOrder(a.Item, b.Item);
        }

        public ItemPositionHolder(ItemBase item) : base(item)
        {
            InitialPosition = item.LocalPosition;
            AddProperties(ItemProperty.X, ItemProperty.Y);
            SaveOldValues();
        }

        public void SetNewValuesOffset(Vector2 offset)
        {
            SetNewValue(ItemProperty.X.ToString(), InitialPosition.x + offset.x);
            SetNewValue(ItemProperty.Y.ToString(), InitialPosition.y + offset.y);
        }

        public void ApplyOffset(Vector2 offset)
        {
            Item.LocalPosition = InitialPosition.Round() + offset;
        }

        public void ApplyGlobalOffset(Vector2 offset)
        {
            // InverseTransformVector converts a direction rather than a point, so the parent's
            // rotation and scale affect the offset but its position does not.
            var localOffset = Item.Parent.RectTransform.InverseTransformVector(offset);
            ApplyOffset(localOffset);
        }
    }
}
