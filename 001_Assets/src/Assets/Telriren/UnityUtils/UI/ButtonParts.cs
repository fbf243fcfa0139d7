/*
 * Sets up once through Initialize, which other code can call before Awake: it takes the button on
 * its own object and the first label text among its children, including inactive ones.
 */
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UI
{
    // A button with its label text.
    public class ButtonParts : RectTransformBehaviour
    {
        public Button Button { get; private set; }
        public Text Text { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            Button = GetComponent<Button>();
            Text = GetComponentInChildren<Text>(true);
        }
    }
}
