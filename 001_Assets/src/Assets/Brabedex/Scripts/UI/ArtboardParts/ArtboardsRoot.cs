/*
 * Serves as the top item of a symbol's hierarchy, and its only children are artboards. It keeps
 * three views of those children in step: the node tree inherited from ItemBase, an ordered list
 * used for enumeration and index lookups, and a name registry that handles renames and lookup by
 * name. Adding and removing update all three and raise ArtboardsChangeEvent. Initialize must run
 * first because it sets the symbol, node and items processor that other members read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.GameObjects;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Names;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityTools.UnityExtensions;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class ArtboardsRoot : ItemBase, IEnumerable<Artboard>
    {
        private Symbol _symbol;
        private IItemsProcessor _itemsProcessor;

        public override Symbol ParentSymbol { get { return _symbol; } }
        public override EditorType[] Editors { get { return null; } }
        public override SerializableColor Color { get; set; }
        public override ItemType ItemType { get { return ItemType.None; } }
        public int Count { get { return _artboards.Count; } }
        public override RectTransform ChildrenContainer { get { return RectTransform; } }
        public override Artboard ParentArtboard { get { return null; } }
        public override IItemsProcessor ItemProcessor { get { return _itemsProcessor; } }

        /// <summary>
        /// Reads through the node's children rather than the list, so it relies on AddChildAt
        /// placing each artboard at the same index in both.
        /// </summary>
        public Artboard this[int i]
        {
            get { return (Artboard)Node.Children[i].Item; }
        }

        public override ArtboardsRoot Root { get { return this; } }

        public override int? NestingDepth { get { return 0; } }

        public readonly NamedItems ArtboardNames = new NamedItems();
        private readonly List<Artboard> _artboards = new List<Artboard>();

        public void Initialize(Symbol symbol, IItemsProcessor itemsProcessor)
        {
            // A null symbol throws ArgumentException, and the object name is taken from the
            // symbol's name.
            if (symbol == null) { throw new ArgumentException("symbol can not be null"); }
            name = symbol.Name;
            _symbol = symbol;
            SetNode(new ArtboardsNode());
            _itemsProcessor = itemsProcessor;
        }

        public IEnumerable<Artboard> Artboards { get { return _artboards; } }

        public bool ContainsArtboard(Artboard artboard)
        {
            return _artboards.Contains(artboard);
        }

        public Artboard GetArtboard(string artboardName)
        {
            return (Artboard)ArtboardNames.GetItem(artboardName);
        }

        public event Action<ArtboardsRoot> ArtboardsChangeEvent;

        protected override ISerializedItemData DoSerialize(ISerializationConfig config = null)
        {
            return new ArtboardsRootData(this, config);
        }

        protected override ItemAndName RenameChild(ItemBase child, string newName)
        {
            return ArtboardNames.RenameItem(child, newName);
        }

        public override bool CanBeParent(ItemBase item)
        {
            return item is Artboard;
        }

        public override void AddChildAt(ItemBase item, int index, bool keepPosition = false)
        {
            using (new GameObjectActive(gameObject))
            {
                // The name is registered before insertion. The cast throws for anything but an
                // Artboard, which CanBeParent excludes. Each artboard is resized to the symbol's
                // artboard size, and keepPosition is ignored because false is always passed to the
                // base.
                ArtboardNames.AddItem(item);
                var artboard = (Artboard)item;
                artboard.Resize(ParentSymbol.Properties.ArtboardSize);
                _artboards.Insert(index, artboard);
                base.AddChildAt(item, index, false);
                DispatchArtboardsChange();
            }

        }

        public override void RemoveChild(ItemBase child, bool changeParentTransform = true)
        {
            // Undoes AddChildAt in reverse order: list, then node, then names. A non-Artboard
            // child throws on the cast.
            var artboard = (Artboard)child;
            _artboards.Remove(artboard);
            base.RemoveChild(child, changeParentTransform);
            ArtboardNames.RemoveItem(child);
            DispatchArtboardsChange();
        }

        public Artboard Last()
        {
            return _artboards.Last();
        }

        public Artboard First()
        {
            // Returns null instead of throwing when there are no artboards.
            return _artboards.Count > 0 ? _artboards[0] : null;
        }

        public override IEnumerable<ItemBase> EnumerateChildren()
        {
            // Enumerates through the base ChildrenCount and GetChild, so it follows the node tree
            // rather than the list.
            for (var i = 0; i < ChildrenCount; i++)
            {
                yield return GetChild(i);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _artboards.GetEnumerator();
        }

        public IEnumerator<Artboard> GetEnumerator()
        {
            return _artboards.GetEnumerator();
        }

        public int IndexOf(Artboard artboard)
        {
            return _artboards.IndexOf(artboard);
        }

        public Artboard FindByName(string itemName)
        {
            // Searches linearly by ItemName and returns null when there is no match; unlike
            // GetArtboard, it does not use the name registry.
            return _artboards.Find(a => a.ItemName == itemName);
        }

        protected override void OnAction(ItemActionBase itemAction)
        {
        }

        public override void Remove(WorkspaceBase workspace)
        {
            // Removal only deactivates the game object. The this != null check uses Unity's
            // overloaded equality, so a destroyed component is skipped.
            if (this != null && gameObject != null)
            {
                gameObject.SetActive(false);
            }
        }

        public void Clear()
        {
            // Empties the list and the names, then raises DispatchChange rather than
            // ArtboardsChangeEvent; the node's children are not touched here.
            _artboards.Clear();
            ArtboardNames.Clear();
            DispatchChange();
        }

        private void DispatchArtboardsChange()
        {
            ArtboardsChangeEvent.Dispatch(this);
        }

        /// <summary>
        /// The empty override means changes reported for a child item are not passed on from this
        /// root.
        /// </summary>
        protected override void DispatchChange(ItemBase item)
        {
        }
    }
}
