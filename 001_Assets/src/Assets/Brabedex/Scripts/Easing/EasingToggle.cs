/*
 * Labels a toggle with its preset's name in Awake and re-raises every value change, on or off, as
 * ChangeEvent carrying the toggle itself. Listeners read Toggle.isOn to tell which it was.
 */
using System;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Easing
{
    public class EasingToggle : ToggleParts
    {
        public EasingPreset Preset;
        
        public event Action<EasingToggle> ChangeEvent;
        
        protected override void Awake()
        {
            base.Awake();
            Label.text = Preset.GetName();
            Toggle.onValueChanged.AddListener(value => ChangeEvent.Dispatch(this));
        }
    }
}
