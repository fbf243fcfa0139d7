/*
 * Groups the property tweens of one item toward a target item and reports finished once all of
 * them have ended. Tween builds a tweener from the property's attribute and initializes it from
 * the item's current value; Update advances each one and drops those that finish.
 */
using System;
using Assets.Telriren.UnityTools.Util;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Mokus2D.Collections;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class ObjectTweenData : ITweenData
    {
        public readonly ItemBase Item;

        private readonly ItemBase _target;
        
        public bool IsFinished { get; set; }

        private readonly ForEachList<PropertyTweener> _properties = new ForEachList<PropertyTweener>();
        private readonly Flag _started = new Flag(true);
        
        public ObjectTweenData(ItemBase item, ItemBase target)
        {
            Item = item;
            _target = target;
        }

        public void Tween(string propertyName, float startTime, float endTime, object endValue, IEasing easing)
        {
            // Adding a property resets IsFinished, so an object tween that had already finished
            // counts as running again.
            IsFinished = false;
            var tweenerType = Item.Properties[propertyName].Attribute.Tweener;
            var tweener = tweenerType.Create();
            // The start value is read from Item during this call, so a property queued later
            // starts from whatever the item holds at that moment.
            tweener.Initialize(Item, _target, propertyName, startTime, endTime, endValue, easing);
            _properties.Add(tweener);
        }

        private void Start()
        {
        }

        public void Update(float time)
        {
            if (_started.Use())
            {
                Start();
            }
            
            using (_properties.Using())
            {
                foreach (PropertyTweener tween in _properties)
                {
                    tween.Update(time);
                    if (tween.IsFinished)
                    {
                        _properties.Remove(tween);
                    }
                }
            }

            // With no properties added, the first Update marks the tween finished.
            IsFinished = _properties.IsEmpty();
        }
    }
}
