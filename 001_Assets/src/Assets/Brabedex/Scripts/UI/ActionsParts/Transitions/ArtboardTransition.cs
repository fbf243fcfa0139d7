/*
 * Describes the jump from one artboard to another: it stores per-item, per-property animation
 * settings and works out which properties actually differ between the two artboards. Stored
 * settings live in one dictionary keyed by property and item name. Lookups fall back to unstored
 * default clones, and only GetOrCreatePropertyTransition and AddPropertyTransition add entries.
 * Speed changes raise PropertiesChangeEvent, while duration and property edits raise ChangeEvent.
 * Rebind moves only the target after artboards are copied.
 */
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Tweens;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using JetBrains.Annotations;
using Mokus2D.Collections;
using Brabedex.Scripts.Containers;
using System;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions
{
    public class ArtboardTransition : ArtboardTransitionBase
    {
        /// <summary>
        /// A null PropertyTransition argument means the change was to DefaultDuration rather than
        /// to one property.
        /// </summary>
        public event Action<ArtboardTransition, PropertyTransition> ChangeEvent;
        public event Action<ArtboardTransition> PropertiesChangeEvent;

        public string Text => Source.ItemName + " > " + Target.ItemName;

        private float _speed = 1;

        /// <summary>
        /// Entries are keyed by property name and item name, so settings follow items by name
        /// rather than by object.
        /// </summary>
        private readonly Dictionary<PropertyTransitionKey, PropertyTransition> _transitions = new Dictionary<PropertyTransitionKey, PropertyTransition>();

        private float _defaultDuration = TransitionConstants.DefaultTime;

        public ArtboardTransition()
        {
        }

        /// <summary>
        /// The source container is told about the new transition only when it implements
        /// IArtboardItemContainer; otherwise the cast yields null and nothing happens.
        /// </summary>
        public ArtboardTransition(Artboard source, Artboard target) : base(source, target)
        {
            (source.Container as IArtboardItemContainer)?.OnAddTransition(this);
        }

        /// <summary>
        /// Adds the target's liveness to the base check, which already covers the source.
        /// </summary>
        public override bool IsValid => Target.IsAlive && base.IsValid;

        public float Speed
        {
            get { return _speed; }
            set
            {
                // Exact float comparison: listeners fire only on a real change, and setting the
                // same value is silent.
                if (_speed != value)
                {
                    _speed = value;
                    PropertiesChangeEvent.Dispatch(this);
                }
            }
        }

        public float DefaultDuration
        {
            get { return _defaultDuration; }
            set
            {
                if (_defaultDuration != value)
                {
                    _defaultDuration = value;
                    ChangeEvent.Dispatch(this, null);
                }
            }
        }

        public void AddPropertyTransition(PropertyTransition propertyTransition)
        {
            // Dictionary.Add throws ArgumentException when the same property and item name pair is
            // already stored, so callers must check first, as GetOrCreatePropertyTransition does.
            _transitions.Add(new PropertyTransitionKey(propertyTransition.PropertyName, propertyTransition.ItemName), propertyTransition);
        }

        public Dictionary<PropertyTransitionKey, PropertyTransition> GetExistingTransitions()
        {
            // Returns the live dictionary itself, so changes made by a caller change this
            // transition's stored settings.
            return _transitions;
        }

        /// <summary>
        /// Covers every item of the given artboard and then the artboard itself. An item appears in
        /// the result only when it has a counterpart in Target and at least one tweenable property
        /// that differs.
        /// </summary>
        public Dictionary<ItemBase, List<PropertyTransition>> GetTransitionsForAnimation(Artboard artboard)
        {
            var sourceItems = artboard.GetAllItems(false);
            var result = new FactoryDictionary<ItemBase, List<PropertyTransition>>(i => new List<PropertyTransition>());
            var hasTransitions = false;
            foreach (var source in sourceItems.Values)
            {
                hasTransitions = AddItemTransitions(source, result) || hasTransitions;
            }
            hasTransitions = AddItemTransitions(artboard, result) || hasTransitions;
            return result;
        }

        private bool AddItemTransitions(ItemBase source, FactoryDictionary<ItemBase, List<PropertyTransition>> result)
        {
            var itemTransition = new List<PropertyTransition>();
            // The counterpart is resolved by Target.GetCorrespondingItem; with no counterpart the
            // item is skipped and contributes nothing.
            ItemBase target = Target.GetCorrespondingItem(source);
            var hasTransitions = false;
            if (target != null)
            {
                foreach (var sourceProperty in source.Properties.Values)
                {
                    if (sourceProperty.IsTweenEnabled && !sourceProperty.IsEqual(source, target))
                    {
                        // Uses the stored setting if one exists, otherwise a fresh default clone
                        // that is not stored.
                        var defaultTransition = GetPropertyTransitionOrDefault(source, sourceProperty);
                        itemTransition.Add(defaultTransition);
                        hasTransitions = true;
                    }
                }
                if (!itemTransition.IsEmpty())
                {
                    result.Add(source, itemTransition);
                }
            }
            return hasTransitions;
        }


        /// <summary>
        /// Builds the rows for the UI list. The artboard pair comes first, then source items
        /// matched to target items by ItemName, then target-only items. For example, source items A
        /// and B and target items B and C give A with no namesake, B compared with its namesake,
        /// and C listed with a null source. Animated rows come before all the rows that cannot
        /// animate.
        /// </summary>
        public List<AnimationPropertyListData> GetAllPropertiesTransitions()
        {
            var fromItems = Source.ParentArtboard.GetAllItems(false);
            var toItems = Target.GetAllItems(false);
            var result = new List<AnimationPropertyListData>();
            var noTransitionResult = new List<AnimationPropertyListData>();

            AddItemTransitions(Source.ParentArtboard, Target, result, noTransitionResult);
            foreach (var source in fromItems.Values)
            {
                var target = toItems.TryGetValue(source.ItemName);
                AddItemTransitions(source, target, result, noTransitionResult);
                // Dropping each matched name leaves only target-only items in toItems for the loop
                // below.
                toItems.Remove(source.ItemName);
            }

            foreach (var target in toItems.Values)
            {
                AddItemTransitions(null, target, result, noTransitionResult);
            }

            // With nothing to animate, a single DefaultDuration row is inserted, so the list
            // always leads with at least one editable row.
            if (result.IsEmpty())
            {
                var animationPropertyListData = new AnimationPropertyListData(this, null, null, AnimationType.DefaultDuration);
                result.Add(animationPropertyListData);
            }
            result.AddRange(noTransitionResult);
            return result;
        }

        /// <summary>
        /// Unlike the animation variant above, this also hides properties whose attribute has
        /// ShowInUI off. isFirst marks only the first row of each item, so the UI can group rows
        /// per item.
        /// </summary>
        private void AddItemTransitions(ItemBase source, ItemBase target, List<AnimationPropertyListData> result, List<AnimationPropertyListData> noTransitionResult)
        {
            var animationType = GetAnimationType(source, target);
            if (animationType != AnimationType.Animate)
            {
                noTransitionResult.Add(new AnimationPropertyListData(this, source, target, animationType));
                return;
            }

            var isFirst = true;
            foreach (var sourceProperty in source.Properties.Values)
            {
                if (sourceProperty.IsTweenEnabled && !sourceProperty.IsEqual(source, target) && sourceProperty.Attribute.ShowInUI)
                {
                    var defaultTransition = GetPropertyTransitionOrDefault(source, sourceProperty);
                    result.Add(new AnimationPropertyListData(this, defaultTransition, source, target, sourceProperty.Name, isFirst, sourceProperty.Attribute.HasDuration));
                    isFirst = false;
                }
            }
        }

        private PropertyTransition GetPropertyTransitionOrDefault(ItemBase source, ItemPropertyData property)
        {
            // The fallback clone is not added to _transitions, so edits to it are lost unless it
            // is later stored through GetOrCreatePropertyTransition or AddPropertyTransition.
            return GetPropertyTransition(source.ItemName, property.Name) ?? PropertyTransition.DefaultTransition.Clone(source.ItemName, property.Name);
        }

        /// <summary>
        /// Checks run in a fixed order: a missing side first, then a type mismatch, then identical
        /// properties. Only a pair that passes all three is animated.
        /// </summary>
        private AnimationType GetAnimationType(ItemBase source, ItemBase target)
        {
            if (target == null || source == null)
            {
                return AnimationType.NoCorrespondingObject;
            }

            if (!source.IsCorrespondingItems(target))
            {
                return AnimationType.CorrespondingObjectHasDifferentType;
            }

            if (source.IsPropertiesIdentical(target))
            {
                return AnimationType.PropertiesIdentical;
            }

            return AnimationType.Animate;
        }

        public PropertyTransition GetPropertyTransition(string itemName, string propertyName)
        {
            // The key takes the property name first and the item name second, the reverse of this
            // method's parameters.
            return _transitions.TryGetValue(new PropertyTransitionKey(propertyName, itemName));
        }

        [NotNull]
        public PropertyTransition GetOrCreatePropertyTransition(string itemName, string propertyName)
        {
            var propertyTransition = GetPropertyTransition(itemName, propertyName);
            if (propertyTransition == null)
            {
                // The new default clone is stored right away, so a second call returns the same
                // instance.
                propertyTransition = PropertyTransition.DefaultTransition.Clone(itemName, propertyName);
                AddPropertyTransition(propertyTransition);
            }
            return propertyTransition;
        }

        public void DispatchChange(PropertyTransition property)
        {
            ChangeEvent.Dispatch(this, property);
        }

        protected override TransitionViewBase DoCreateView(Workspace workspace)
        {
            return ArtboardTransitionView.Instantiate(workspace, this);
        }

        public ArtboardTransitionData Serialize()
        {
            return new ArtboardTransitionData(this);
        }

        private void ResetTarget(Artboard newTarget)
        {
            Target = newTarget;
        }

        /// <summary>
        /// Only Target moves; Source stays as it is. Unlike ToArtboardItemAction.Rebind, a target
        /// absent from the mapping is left unchanged and false is returned.
        /// </summary>
        public bool Rebind(Dictionary<Artboard, Artboard> artboardsMapping)
        {
            var target = artboardsMapping.TryGetValue(Target);
            var wasReset = target != null;
            if (wasReset)
            {
                ResetTarget(target);
            }
            return wasReset;
        }
    }
}
