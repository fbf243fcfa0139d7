/*
 * Property tweener that, when the item and its target have different parents, swaps the requested
 * end value for one its subclass computes, then initializes normally.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Tweens
{
    public abstract class ParentDependentTweener : PropertyTweener
    {
        protected abstract object ProcessEndValue(ItemBase item, ItemBase target, string propertyName);
        
        private bool IsParentChanged(ItemBase item, ItemBase target)
        {
            return ItemUtil.IsParentDifferent(item, target);
        }

        public override void Initialize(ItemBase item, ItemBase target, string propertyName, float startTime, float endTime, object endValue, IEasing easing)
        {
            if (IsParentChanged(item, target))
            {
                // The caller's endValue is discarded here; the replacement comes only from item,
                // target and property name.
                endValue = ProcessEndValue(item, target, propertyName);
            }

            base.Initialize(item, target, propertyName, startTime, endTime, endValue, easing);
        }
    }
}
