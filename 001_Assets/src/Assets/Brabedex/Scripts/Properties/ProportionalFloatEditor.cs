/*
 * A float editor that registers with the proportion lock beside it and routes every edit through
 * that lock, so a locked partner value is rescaled and sent in the same change.
 */
using System;
using System.Collections.Generic;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Properties
{
    public class ProportionalFloatEditor : FloatEditorView
    {
        protected ProportionLock Lock { get; private set; }
        public event Action<ProportionalFloatEditor> ItemValueChangeEvent;

        protected override void Awake()
        {
            base.Awake();
            // Awake order decides which editor the lock treats as the first one.
            Lock = this.GetComponentInSibling<ProportionLock>(false);
            Lock.Register(this);
        }

        public CommandPropertyValue GetPropertyValue()
        {
            return new CommandPropertyValue(PropertyName, null, Value);
        }

        protected override void OnItemValueChanged()
        {
            base.OnItemValueChanged();
            // Lets the lock recompute its ratio when a value is loaded from the items.
            ItemValueChangeEvent.Dispatch(this);
        }

        protected override void OnEditorValueChanged(float value)
        {
            SetValueSilent(value);
            List<CommandPropertyValue> values = Lock.GetValues(this);
            ChangeValues(values.ToArray(), false);
        }
    }
}
