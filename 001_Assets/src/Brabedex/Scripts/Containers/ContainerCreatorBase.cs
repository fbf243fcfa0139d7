/*
 * Attaches a container component to each item, taking the component type from an exact item-type
 * mapping or else a default. Adding or removing an item walks everything the item enumerates and
 * calls per-offspring hooks that subclasses extend. Container creation ends in the abstract
 * OnContainerAdded hook. The other processor members are empty or default behaviour for subclasses
 * to override.
 */
using System;
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;

namespace Brabedex.Scripts.Containers
{
    public abstract class ContainerCreatorBase : IItemsProcessor
    {
        /// <summary>
        /// Keyed by exact runtime type, so a subclass of a mapped item type falls back to the
        /// default container.
        /// </summary>
        private readonly Dictionary<Type, Type> _itemToContainer = new Dictionary<Type, Type>();
        private readonly Type _defaultContainer;

        protected ContainerCreatorBase(Type defaultContainer)
        {
            _defaultContainer = defaultContainer;
        }

        public virtual void OnAddItem(ItemBase item)
        {
            foreach (var offspring in item)
                OnOffspringAdded(offspring);
        }

        public virtual void BeforeRemoveItem(ItemBase item, bool changeParentTransform)
        {
        }

        public virtual void OnRemoveItem(ItemBase item, bool changeParentTransform)
        {
            foreach (var offspring in item)
                OnOffspringRemoved(offspring);
        }

        public virtual void DestroyItem(ItemBase item)
        {
            item.Destroy();
        }

        public virtual DeserializationConfig CreateSerializationConfig(Dictionary<string, ItemBase> items)
        {
            throw new NotImplementedException();
        }

        public virtual void OnSymbolLoaded(Symbol symbol)
        {
        }

        protected void AddMapping<TItem, TContainer>()
        {
            // Dictionary.Add throws on a second mapping for the same item type.
            _itemToContainer.Add(typeof(TItem), typeof(TContainer));
        }

        public virtual IItemContainer TryAddContainer(ItemBase item)
        {
            // An item that already has a container keeps it and gets it back; with no mapping and
            // a null default nothing is attached and null is returned.
            if (item.Container == null)
            {
                var type = _itemToContainer.TryGetValue(item.GetType()) ?? _defaultContainer;
                if(type != null)
                {
                    // The container goes on the item's own GameObject and is assigned before
                    // OnContainerAdded runs, so the hook can rely on item.Container.
                    var container = (IItemContainer) item.gameObject.AddComponent(type);
                    item.SetContainer(container);
                    OnContainerAdded(item, container);
                }
            }
            return item.Container;
        }

        protected abstract void OnContainerAdded(ItemBase item, IItemContainer container);

        protected virtual void OnOffspringAdded(ItemBase item)
        {
            TryAddContainer(item);
        }

        protected virtual void OnOffspringRemoved(ItemBase item)
        {
        }
    }
}
