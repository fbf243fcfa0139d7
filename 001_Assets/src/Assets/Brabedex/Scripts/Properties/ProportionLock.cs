/*
 * A toggle that keeps two registered float editors in a fixed ratio, the first editor's value
 * divided by the second's. The ratio is refreshed when the lock is switched on, when values load
 * after Refresh, and when a value arrives while no ratio is known. When one editor is edited with
 * the lock on, GetValues rescales the other and returns both values for a single change.
 */
using System;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Util;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Properties
{
    public class ProportionLock : BoolEditorView
    {
        private readonly Flag _shouldRefreshProportion = new Flag(true);

        private ProportionalFloatEditor _editor1;

        private ProportionalFloatEditor _editor2;

        private float? _proportion;

        private bool _isGettingValues;

        private Workspace _workspace;

        protected override void Awake()
        {
            base.Awake();
            _workspace = FindObjectOfType<Workspace>();
        }

        /// <summary>
        /// The first editor to register becomes _editor1, the numerator of the ratio; a third
        /// registration throws.
        /// </summary>
        public void Register(ProportionalFloatEditor editor)
        {
            if (_editor1 == null)
            {
                _editor1 = editor;
                _editor1.ItemValueChangeEvent += OnChangedByItem;
            }
            else
            {
                if (_editor2 == null)
                {
                    _editor2 = editor;
                    _editor2.ItemValueChangeEvent += OnChangedByItem;
                }
                else
                {
                    throw new Exception("Editors are already registered");
                }
            }
        }

        /// <summary>
        /// Both editors must be registered; an unmatched property name throws.
        /// </summary>
        public float GetProperty(ItemProperty property)
        {
            if (_editor1.PropertyName == property.ToString())
            {
                return _editor1.FloatValue;
            }

            if (_editor2.PropertyName == property.ToString())
            {
                return _editor2.FloatValue;
            }

            throw new Exception("No such property");
        }

        public List<CommandPropertyValue> GetValues(ProportionalFloatEditor editor)
        {
            _isGettingValues = true;
            var list = new List<CommandPropertyValue>();
            list.Add(editor.GetPropertyValue());

            // Values 200 and 100 give a ratio of 2. Setting the first to 300 sets the second to
            // 150, and setting the second to 50 sets the first to 100.
            if (Toggle.isOn && _proportion != null)
            {
                if (editor == _editor1)
                {
                    _editor2.Value = _editor1.FloatValue / _proportion;
                    list.Add(_editor2.GetPropertyValue());
                }
                else
                {
                    _editor1.Value = _editor2.FloatValue * _proportion;
                    list.Add(_editor1.GetPropertyValue());
                }
            }

            _isGettingValues = false;
            return list;
        }

        public override void Refresh()
        {
            base.Refresh();
            _shouldRefreshProportion.SetOn();
        }

        protected override void OnItemValueChanged()
        {
            base.OnItemValueChanged();
            // Only a true toggle counts; a null from mixed selections leaves the ratio as it was.
            if (_shouldRefreshProportion.Use() && BoolValue == true)
            {
                RefreshProportion();
            }
        }

        protected override void OnToggleChanged(bool value)
        {
            base.OnToggleChanged(value);
            // Switching on captures the ratio of the current values; switching off keeps it
            // stored, but GetValues ignores it while the toggle is off.
            if (value)
            {
                RefreshProportion();
            }
        }

        private void OnChangedByItem(EditorPropertyBase obj)
        {
            // Fills in a missing ratio once both values are available, without overwriting one
            // already known.
            if (_proportion == null)
            {
                if (BoolValue == true)
                {
                    RefreshProportion();
                }
            }
        }

        private void RefreshProportion()
        {
            // A missing or zero value on either side gives no ratio, since the ratio would be zero
            // or infinite and the other value could not be rebuilt from it.
            if (_editor1.Value != null && _editor2.Value != null && _editor1.FloatValue != 0 && _editor2.FloatValue != 0)
            {
                _proportion = _editor1.FloatValue / _editor2.FloatValue;
            }
            else
            {
                _proportion = null;
            }
        }
    }
}
