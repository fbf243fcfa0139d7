/*
 * Raises StateChangeEvent with the panel itself after every write to IsVisible, including writes
 * that keep the current value, so listeners can react to the panel being shown or hidden.
 */
using System;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;

namespace Assets.Brabedex.Scripts.UI.Layout
{
    public class HideablePanel : RectTransformBehaviour
    {
        public event Action<HideablePanel> StateChangeEvent;

        public override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                base.IsVisible = value;
                StateChangeEvent?.Dispatch(this);
            }
        }
        protected override void Awake()
        {
            base.Awake();
        }
    }
}
