/*
 * Compares workspace items in tests and reports the first mismatch as an ItemDifference, which
 * holds both items and a property name and reads the values only when asked. Artboard comparison
 * walks the first artboard's items and maps each to its counterpart on the second. It stops at the
 * first missing counterpart or the first item that differs. Item comparison checks the item type
 * first, then artboard position and rotation for Item instances. Last come the registered
 * properties other than X, Y and Rotation.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Testing.Util
{
    public class ItemDifference
    {
        public readonly ItemBase FirstItem;
        public readonly ItemBase SecondItem;
        /// <summary>
        /// Set only by the first constructor; the name-only constructor leaves it null.
        /// </summary>
        private readonly ItemPropertyData _property;
        public readonly string PropertyName;
        
        public ItemDifference(ItemBase firstItem, ItemBase secondItem, ItemPropertyData property)
        {
            FirstItem = firstItem;
            SecondItem = secondItem;
            _property = property;
            PropertyName = property.Name;
        }

        /// <summary>
        /// Used for pseudo-properties such as the item type, artboard position and global rotation,
        /// which have no ItemPropertyData.
        /// </summary>
        public ItemDifference(ItemBase firstItem, ItemBase secondItem, string propertyName)
        {
            FirstItem = firstItem;
            SecondItem = secondItem;
            PropertyName = propertyName;
        }

        public string Name => FirstItem.ItemName;
        
        /// <summary>
        /// Read through the property name on every access, so it shows the item's current value
        /// rather than the value at comparison time.
        /// </summary>
        public object FirstValue => FirstItem.GetPropertyValue(PropertyName);
        
        /// <summary>
        /// Null when there is no second item, as for an item with no counterpart on the other
        /// artboard.
        /// </summary>
        public object SecondValue => SecondItem?.GetPropertyValue(PropertyName);
    }
    
    public static class TestItemsComparer
    {
        private const string PositionInArtboard = "CenterPositionInArtboard";
        private const string GlobalRotation = "GlobalRotation";
        private const string ItemType = "ItemType";
        
        /// <summary>
        /// X, Y and Rotation are skipped in the property pass. Position and rotation are instead
        /// compared as artboard-relative values, a check the caller can turn off with
        /// checkArtboardPosition.
        /// </summary>
        private static readonly List<string> IgnoredProperties = new[]
        {
            ItemProperty.X.ToString(),
            ItemProperty.Y.ToString(),
            ItemProperty.Rotation.ToString(),
        }.ToList();
     
        /// <summary>
        /// Only the items of a are walked, so items on b with no counterpart on a are not reported.
        /// A missing counterpart is reported under the ItemType name with a null second item.
        /// </summary>
        public static ItemDifference GetFirstDifference(Artboard a, Artboard b)
        {
            foreach (ItemBase item in a)
            {
                var found = b.GetCorrespondingItem(item);
                if (found != null)
                {
                    var difference = item.GetFirstDifference(found);
                    if (difference != null)
                    {
                        return difference;
                    }
                }
                else
                {
                    return new ItemDifference(item, null, ItemType);
                }
            }

            return null;
        }
        
        public static bool IsIdentical(this ItemBase item, ItemBase to, bool checkArtboardPosition = true)
        {
            return item.GetFirstDifference(to, checkArtboardPosition) == null;
        }
        
        public static ItemDifference GetFirstDifference(this ItemBase a, ItemBase b, bool checkArtboardPosition = true)
        {
            if (a.ItemType != b.ItemType)
            {
                return new ItemDifference(a, b, ItemType);
            }
            
            // Position and rotation are checked only for Item instances. Position allows a
            // difference up to WorkspaceConstants.MinMovementDifference, while rotation uses
            // FuzzyEquals with no tolerance argument.
            if (a is Item itemA && checkArtboardPosition)
            {
                var itemB = (Item) (object) b;
                 if (!itemA.CenterPositionInArtboard.FuzzyEquals(itemB.CenterPositionInArtboard, WorkspaceConstants.MinMovementDifference))
                 {
                     return new ItemDifference(a, b, PositionInArtboard);
                 }
                 
                 if (!itemA.GlobalRotation().FuzzyEquals(itemB.GlobalRotation()))
                 {
                     return new ItemDifference(a, b, GlobalRotation);
                 }
            }
            
            // Takes the first non-ignored property, in the enumeration order of a's property
            // values, for which IsEqualByValue is false. A null result means the two items match.
            var property = a.Properties.Values.Where(p => !IgnoredProperties.Contains(p.Name)).FirstOrDefault(p => !p.IsEqualByValue(a, b));
            if (property != null)
            {
                return new ItemDifference(a, b, property);
            }

            return null;
        }
    }
}
