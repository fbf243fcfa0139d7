/*
 * Snapshot of an item used to save and paste it: name, id, persistent property values, artboard
 * position, action data and child data, all captured recursively by the item constructor. Paste
 * rebuilds the item in this order: it creates the item through the config factory or the subclass,
 * sets name and id, restores properties, attaches it to the parent, restores the artboard
 * position, then pastes the children. RestoreItemsDependent must follow Paste on the same
 * instance. It walks _pastedItems, which the last PasteChildrenItems filled in step with Children.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Externals.Telriren.UnityUtils.GameObjects;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.Utils;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public abstract class ItemBaseData : ISerializedItemData
    {
        public ActionsData Actions;
        public string Name;
        public string Id;
        /// <summary>
        /// Left null unless the source item had a ParentArtboard.
        /// </summary>
        public SerializableVector2? PositionInArtboard;
        public List<ISerializedItemData> Children = new List<ISerializedItemData>();

        /// <summary>
        /// Keyed by property name; only persistent properties are captured.
        /// </summary>
        public readonly Properties PropertyValues = new Properties();

        /// <summary>
        /// Index-aligned with Children, with null in the slot of each invalid child.
        /// </summary>
        private readonly List<ItemBase> _pastedItems = new List<ItemBase>();

        protected ItemBaseData()
        {
        }

        public virtual bool IsValid(WorkspaceBase workspace)
        {
            return true;
        }

        protected abstract ItemBase CreateItem(Symbol symbol);

        List<ISerializedItemData> ISerializedItemData.Children => Children;

        protected ItemBaseData(ItemBase item, ISerializationConfig config)
        {
            Name = item.ItemName;
            Id = item.Id;

            // Properties whose attribute is not persistent are left out of the snapshot.
            foreach (var property in item.Properties.Values)
            {
                if (property.Attribute.IsPersistent)
                {
                    var value = GetPropertyValue(config, item, property.Name);
                    PropertyValues.Add(property.Name, value);
                }
            }

            if (item.ParentArtboard != null)
            {
                PositionInArtboard = item.PositionInArtboard;
            }

            SerializeChildren(item, config);
            Actions = new ActionsData(item);
        }

        protected virtual void SerializeChildren(ItemBase item, ISerializationConfig config)
        {
            var node = item.Node;
            foreach (var child in node.Children)
            {
                var childData = child.Item.Serialize(config);
                Children.Add(childData);
                OnSerializeChild(childData);
            }
        }

        protected virtual void OnSerializeChild(ISerializedItemData child)
        {
        }

        private static object GetPropertyValue(ISerializationConfig config, ItemBase item, string property)
        {
            // The config hook is used only when a config is given and IsGetPropertyValue is set;
            // otherwise the item supplies its own value.
            return config != null && config.IsGetPropertyValue
                ? config.GetPropertyValue(item, property)
                : item.GetPropertyValue(property);
        }

        protected virtual ItemBase CreateItem(Symbol symbol, DeserializationConfig config)
        {
            // Falls back to the subclass factory when there is no config or when it returns null.
            var item = config?.CreateItem(symbol, this);
            return item != null
                ? item
                : CreateItem(symbol);
        }

        /// <summary>
        /// The default match compares item types only and ignores the symbol.
        /// </summary>
        public virtual bool ItemMatches(Symbol symbol, ItemBase existing)
        {
            return existing.ItemType == ItemType;
        }

        protected virtual void OnItemAddedToParent(ItemBase item)
        {
        }

        public ISerializable Paste(Symbol symbol, ItemBase parentItem, DeserializationConfig config = null)
        {
            return Paste(symbol, parentItem, null, config);
        }

        public virtual ISerializable Paste(Symbol symbol, ItemBase parentItem, int? index, DeserializationConfig config)
        {
            var item = CreateItem(symbol, config);
            item.ItemName = Name;
            // A null config counts as restoring the id. A missing Id is generated once and stored
            // back here, so later pastes from this data reuse it.
            if (config?.RestoreId ?? true)
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                if (Id == null) Id = IdUtil.NewId();
                item.Id = Id;
            }

            RestoreProperties(item, config);

            if (parentItem != null)
            {
                // Without an index the item is appended after the parent's existing children.
                if (!index.HasValue)
                {
                    parentItem.AddChild(item);
                }
                else
                {
                    parentItem.AddChildAt(item, index.Value);
                }
                TryRestorePositionInArtboard(item, config);
                OnItemAddedToParent(item);
            }

            PasteChildrenItems(symbol, item, config);
            item.OnChildrenRestored();

            return item;
        }

        public void RestoreProperties(ItemBase target, DeserializationConfig config)
        {
            RestorePropertiesValues(target, config);
            target.OnPropertiesRestored();
        }

        public void TryRestorePositionInArtboard(ItemBase target, DeserializationConfig config)
        {
            // All three conditions are required, so a null config never restores it. The resulting
            // X and Y are then written into PropertyValues so the snapshot matches the new
            // placement.
            if (PositionInArtboard != null && config != null && config.RestorePositionInArtboard)
            {
                target.PositionInArtboard = PositionInArtboard.Value;
                PropertyValues[ItemProperty.X.ToString()] = target.X;
                PropertyValues[ItemProperty.Y.ToString()] = target.Y;
            }
        }

        protected virtual void RestorePropertiesValues(ItemBase target, DeserializationConfig config)
        {
            foreach (var pair in PropertyValues)
            {
                // The != true test treats a null config or a null IgnoredProperties as nothing
                // ignored, so every pair is applied.
                if (config?.IgnoredProperties?.Contains(pair.Key) != true)
                {
                    target.SetPropertyValue(pair.Key, pair.Value);
                }
            }
        }

        protected void PasteChildrenItems(Symbol symbol, ItemBase parent, DeserializationConfig config)
        {
            _pastedItems.Clear();

            using (new GameObjectActive(parent.gameObject))
            {
                foreach (var childData in Children)
                {
                    // An invalid child still takes a null slot, so indexes line up with Children
                    // in RestoreItemsDependent.
                    var isValid = childData.IsValid(symbol.Workspace);
                    if (isValid)
                    {
                        var childItem = (ItemBase) childData.Paste(symbol, parent, null, config);
                        _pastedItems.Add(childItem);
                    }
                    else
                    {
                        _pastedItems.Add(null);
                    }
                }
            }
        }

        public virtual void RestoreItemsDependent(Symbol symbol, ItemBase item, DeserializationConfig config)
        {
            // Actions are restored before the children. Child restoration covers only the items
            // from the most recent PasteChildrenItems, and it covers none when children were never
            // pasted.
            Actions.Restore(symbol, item, config);

            // Bounded by _pastedItems rather than Children, so a count of zero skips every child.
            for (var i = 0; i < _pastedItems.Count; i++)
            {
                var childData = Children[i];
                var childItem = _pastedItems[i];
                if (childItem != null)
                    childData.RestoreItemsDependent(symbol, childItem, config);
            }
        }

        public abstract ItemType ItemType { get; }

        public IEnumerator<ISerializedItemData> GetEnumerator()
        {
            return new SerializedItemEnumerator(this);
        }
    }
}
