/*
 * Builds, once in a static constructor, a reflection-based registry of property metadata for a
 * fixed set of item types. Each registered type's public properties marked with
 * ItemPropertyAttribute become ItemPropertyData entries keyed by property name. Lookups match the
 * exact runtime Type, and any type that is not registered gets a shared empty dictionary.
 * ItemPropertyData pairs the attribute with a getter/setter and compares two items' values, first
 * through an optional item-level comparer check and then by value.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Mokus2D.Effects.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public static class ItemProperties
    {
        /// <summary>
        /// Keyed by exact type, so a subclass of a registered type finds no entry and does not fall
        /// back to its base type's properties.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<string, ItemPropertyData>> Properties =
            new Dictionary<Type, Dictionary<string, ItemPropertyData>>();

        /// <summary>
        /// Returned for every unregistered type, so callers must not add entries to it.
        /// </summary>
        private static readonly Dictionary<string, ItemPropertyData> Empty = new Dictionary<string, ItemPropertyData>();

        static ItemProperties()
        {
            // Each type may be registered only once, because Register adds with Dictionary.Add,
            // which throws on a duplicate key.
            Register<Item>();
            Register<TextItem>();
            Register<SymbolItem>();
            Register<Artboard>();
            Register<ArtboardPreview>();
            Register<SymbolItemArtboardPreview>();
            Register<Rectangle>();
        }

        /// <summary>
        /// Returns `true` if specified item type contains specified property.
        /// </summary>
        public static bool HasProperty(Type type, string property)
        {
            return GetProperties(type).ContainsKey(property);
        }

        /// <summary>
        /// Returns all allowed properties per item (array of ItemProperty enum string values) 
        /// </summary>
        public static Dictionary<string, ItemPropertyData> GetProperties(Type type)
        {
            // Returns the live registry dictionary rather than a copy.
            return Properties.TryGetValue(type) ?? Empty;
        }

        public static ItemPropertyData GetProperty(Type type, string name)
        {
            return GetProperties(type).TryGetValue(name);
        }

        private static void Register<T>()
            where T : ItemBase
        {
            var properties = new Dictionary<string, ItemPropertyData>();
            // Only public properties carrying the attribute, searched with inheritance, are
            // collected, and each property name becomes the key.
            foreach (var innerProp in typeof(T).GetProperties().Where(p => p.IsDefined(typeof(ItemPropertyAttribute), true)))
            {
                // AllowMultiple is false, so the first match is the only attribute on the
                // property.
                var attribute = (ItemPropertyAttribute)innerProp.GetCustomAttributes(typeof(ItemPropertyAttribute), true).First();
                var propertyData = new ItemPropertyData(innerProp.Name, attribute);
                properties.Add(innerProp.Name, propertyData);
            }

            Properties.Add(typeof(T), properties);
        }
    }

    /// <summary>
    /// Defines item properties. These attributes are inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ItemPropertyAttribute : Attribute
    {
        /// <summary>
        /// Gets a value indicating whether this property can tweened. 
        /// </summary>
        public readonly bool IsTweenEnabled;

        /// <summary>
        /// Comparer used to check property values for equality. 
        /// </summary>
        public readonly IPropertyComparer Comparer;

        /// <summary>
        /// Gets a value indicating whether this property can be viewed and edited in "Properties" panel. 
        /// </summary>
        public readonly bool ShowInUI;

        public readonly bool IsPersistent;

        public readonly PropertyTweenerType Tweener;

        public readonly bool HasDuration;

        public readonly bool IsBindingEnabled;

        public readonly Bindings.Data.BindingType BindingType;

        public ItemPropertyAttribute(bool isTweenEnabled = true,
            Type comparer = null,
            bool showInUI = true,
            bool isPersistent = true,
            PropertyTweenerType tweenerType = PropertyTweenerType.Default,
            bool hasDuration = true,
            Bindings.Data.BindingType bindingType = Bindings.Data.BindingType.Interpolated,
            bool resize = false,
            bool isShapeStyle = false,
            bool isEditable = true,
            bool threadSafe = true)
        {
            BindingType = bindingType;
            // Binding needs the property to be shown in the UI; for example, showInUI false
            // disables binding even with an Interpolated binding type.
            IsBindingEnabled = showInUI && BindingType != Bindings.Data.BindingType.NoBinding;
            HasDuration = hasDuration;
            Tweener = tweenerType;
            IsPersistent = isPersistent;
            ShowInUI = showInUI;
            IsTweenEnabled = isTweenEnabled;
            if (comparer != null)
            {
                // The comparer type must have a public parameterless constructor and implement
                // IPropertyComparer, or building the attribute throws.
                Comparer = (IPropertyComparer)Activator.CreateInstance(comparer);
            }
        }
    }

    public class ItemPropertyData
    {
        /// <summary>
        /// Property name
        /// </summary>
        public readonly string Name;

        public readonly ItemPropertyAttribute Attribute;
        public readonly GetSetValue<object> GetSet;

        public ItemPropertyData(string name, ItemPropertyAttribute attribute)
        {
            Name = name;
            Attribute = attribute;
            GetSet = PropertyCache.Get(name);
        }

        /// <summary>
        /// Gets a value indicating whether this property can tweened. 
        /// </summary>
        public bool IsTweenEnabled
        {
            get { return Attribute.IsTweenEnabled; }
        }

        /// <summary>
        /// Gets a value indicating whether this property can be bound. 
        /// </summary>
        public bool IsBindingEnabled
        {
            get { return Attribute.IsBindingEnabled; }
        }

        public bool IsEqual(ItemBase source, ItemBase target)
        {
            var result = false;
            // With no comparer, only values are compared. With a comparer, a false IsEqualByItem
            // makes the result false without reading the values, and true falls through to the
            // value comparison.
            if (Attribute.Comparer?.IsEqualByItem(source, target) ?? true)
            {
                result = IsEqualByValue(source, target);
            }

            return result;
        }

        public object GetValue(ItemBase item)
        {
            return GetSet.GetValue(item);
        }

        public void SetValue<T>(ItemBase item, T value)
        {
            GetSet.SetValue(item, value);
        }

        public bool IsEqualByValue(ItemBase source, ItemBase target)
        {
            var sourceValue = GetValue(source);
            var targetValue = GetValue(target);

            return IsEqual(sourceValue, targetValue);
        }

        public bool IsEqual(object sourceValue, object targetValue)
        {
            // Without a comparer, static Equals is used, so two nulls count as equal and boxed
            // value types are compared by value.
            var result = Attribute.Comparer == null
                ? Equals(sourceValue, targetValue)
                : Attribute.Comparer.IsEqual(sourceValue, targetValue);

            return result;
        }
    }
}
