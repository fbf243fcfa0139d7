/*
 * Edits the properties of whatever items the workspace selection holds, using child editor views
 * keyed by editor type. On each selection change it swaps item listeners and rebuilds a
 * name-to-value cache that merges all selected items. It then shows only the editors that every
 * selected item supports. Editors read merged values through GetValue and write through
 * ChangeValues, which turns edits into property-change commands for all selected items and updates
 * the cache at once. Changes made with commitCommand false keep extending one command until
 * CommitCommand is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.UI.Layers;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Properties
{
    public class PropertiesView : RectTransformBehaviour
    {
        /// <summary>
        /// Only direct children are scanned; Add throws if two views share an editor type.
        /// </summary>
        private readonly Dictionary<EditorType, EditorView> _editors = new Dictionary<EditorType, EditorView>();

        public readonly List<ItemBase> Items = new List<ItemBase>();

        private readonly List<EditorType> _editorTypes = new List<EditorType>();

        /// <summary>
        /// Merged value per property name across the selection; null means the items disagree or
        /// the value itself is null.
        /// </summary>
        private readonly Dictionary<string, object> _propertiesValues = new Dictionary<string, object>();

        /// <summary>
        /// A lazy query over _editorTypes, so each enumeration reflects the list's current content.
        /// </summary>
        private IEnumerable<EditorView> _currentEditors;

        private IPropertiesChangeCommand _lastCommand;

        private Root _root;

        public Workspace Workspace { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            foreach (Transform child in transform)
            {
                var view = child.GetComponent<EditorView>();
                if (view != null)
                {
                    _editors.Add(view.EditorType, view);
                }
            }

            Workspace = transform.parent.parent.GetComponentInChildren<Workspace>();
            Workspace.Selection.SelectionChangeEvent += OnSelectionChange;
            _root = GetComponentInParent<Root>();
        }

        public object GetValue(string property)
        {
            // Throws rather than returning null, since null already stands for mixed values.
            if (!_propertiesValues.ContainsKey(property))
            {
                throw new Exception("property: " + property + " is absent.");
            }

            return _propertiesValues[property];
        }

        protected override void Start()
        {
            base.Start();
            HideEditors();
        }

        private void HideEditors()
        {
            foreach (EditorView editor in _editors.Values)
            {
                editor.IsVisible = false;
            }
        }

        private void RefreshEditors()
        {
            _editorTypes.Clear();
            if (!Items.IsEmpty())
            {
                // Starts from the first item's editor list, keeping its order, then drops any type
                // another item lacks, leaving the intersection; for example [Color, Media] and
                // [Color] leave [Color].
                _editorTypes.AddRange(Items.First().Editors);
            }

            foreach (ItemBase item in Items)
            {
                _editorTypes.Remove(t => !item.Editors.Contains(t));
            }

            HideEditors();
            // Throws if an item names an editor type with no child view.
            _currentEditors = _editorTypes.Select(type => _editors[type]);
            foreach (EditorView editor in _currentEditors)
            {
                editor.IsVisible = true;
                editor.RefreshAll();
            }
        }

        private void OnSelectionChange()
        {
            // Listeners are removed from the old items before the list is cleared; otherwise those
            // items would keep reporting into this view.
            RemoveListeners();
            Items.Clear();
            Items.AddRange(Workspace.Selection.SelectedItems.Select(s => s.Item));
            AddListeners();
            // Properties are rebuilt before the editors refresh, so RefreshAll reads values for
            // the new selection.
            RefreshProperties();
            RefreshEditors();
        }

        private void AddListeners()
        {
            foreach (ItemBase item in Items)
            {
                item.PropertyChangeEvent += OnItemPropertyChange;
            }
        }

        private void RemoveListeners()
        {
            foreach (ItemBase item in Items)
            {
                item.PropertyChangeEvent -= OnItemPropertyChange;
            }
        }

        private void RefreshProperties()
        {
            _propertiesValues.Clear();

            foreach (ItemBase item in Items)
            {
                AddItemProperties(item);
            }
        }

        private void AddItemProperties(ItemBase item)
        {
            foreach (ItemPropertyData property in item.Properties.Values)
            {
                UpdateValue(item, property);
            }
        }

        private void UpdateValue(ItemBase item, ItemPropertyData property)
        {
            // Properties that the item's type does not register are skipped.
            if (!ItemProperties.HasProperty(item.GetType(), property.Name))
            {
                return;
            }

            object value = item.GetPropertyValue(property.Name);
            object otherValue;
            // The first item seeds the value; a later item that differs turns it to null, and a
            // null stays null. Widths 10, 10, 20 give 10, then 10, then null.
            if (_propertiesValues.TryGetValue(property.Name, out otherValue))
            {
                if (otherValue != null)
                {
                    if (!property.IsEqual(value, otherValue))
                    {
                        _propertiesValues[property.Name] = null;
                    }
                }
            }
            else
            {
                _propertiesValues.Add(property.Name, value);
            }
        }

        private void OnItemPropertyChange(ItemBase changedItem, ItemPropertyData data)
        {
            // Only this one property is recomputed across every selected item.
            _propertiesValues.Remove(data.Name);
            foreach (ItemBase item in Items)
            {
                UpdateValue(item, data);
            }

            foreach (EditorView editor in _currentEditors)
            {
                editor.RefreshProperty(data.Name);
            }
        }

        public void CommitCommand()
        {
            _lastCommand = null;
        }

        public void ChangeValue(CommandPropertyValue value, bool commitCommand = true)
        {
            ChangeValues(new[] {value}, commitCommand, true);
        }

        public void ChangeValues(CommandPropertyValue[] values, bool commitCommand, bool isBindable = true)
        {
            var list = new List<CommandPropertyValue>(values);
            // Each visible editor can append extra properties to list, and these are sent along
            // with the requested ones.
            foreach (EditorView editor in _currentEditors)
            {
                editor.AddAdditionalProperties(values, list);
            }

            // With no open command a new one is created, and when commitCommand is false it is
            // kept open, so later calls update its values instead of adding further commands.
            if (_lastCommand == null)
            {
                IPropertiesChangeCommand command = Workspace.PropertiesChanger.ChangeProperties(GetItemsProperties(list.ToArray()),
                    isBindable);
                if (!commitCommand)
                {
                    _lastCommand = command;
                }
            }
            else
            {
                _lastCommand.SetNewValues(list.ToArray());
            }

            if (commitCommand)
            {
                CommitCommand();
            }

            // The cache takes the new values right away, so GetValue returns them straight after
            // the call.
            foreach (CommandPropertyValue commandProperty in list)
            {
                _propertiesValues[commandProperty.Name] = commandProperty.NewValue;
            }
        }

        private ItemPropertiesHolder[] GetItemsProperties(CommandPropertyValue[] values)
        {
            // Every selected item gets a holder with the same full value array.
            return Items.Select(i => new ItemPropertiesHolder(i, values)).ToArray();
        }
    }
}
