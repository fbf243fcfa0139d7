/*
 * Gives typed access to a Toggle and the first Text below it; DoInitialize fills both, and
 * Background and Checkmark read through the Toggle, so they need it set first.
 */
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UI
{
    // A toggle with its parts: the background, the checkmark and the label text.
    public class ToggleParts : RectTransformBehaviour
    {
        public Toggle Toggle { get; private set; }
        public Text Label { get; private set; }
        public Graphic Background => Toggle.targetGraphic;
        public Graphic Checkmark => Toggle.graphic;

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            Toggle = GetComponent<Toggle>();
            // Includes inactive children.
            Label = GetComponentInChildren<Text>(true);
        }
    }
}
