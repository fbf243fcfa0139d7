/*
 * Text that switches to the style's error colour while IsError is true and back to its starting
 * colour otherwise. The Text getter calls Initialize before it returns the component, and
 * DoInitialize caches the component and its starting colour.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls.TextControls
{
    public class ErrorText : RectTransformBehaviour
    {
        public Text Text
        {
            get
            {
                Initialize();
                return _text;
            }
        }

        private Text _text;
        private bool _isError;

        private Color _defaultColor;

        protected override void DoInitialize()
        {
            base.DoInitialize();
            _text = GetComponent<Text>();
            // Captured before any error colour is applied, so clearing IsError restores it.
            _defaultColor = Text.color;
        }

        public bool IsError
        {
            get
            {
                return _isError;
            }

            set
            {
                // Only a change of the flag recolours, so a colour set elsewhere is kept while the
                // flag stays put.
                if (_isError != value)
                {
                    _isError = value;

                    // The error colour is read from the BrabedexStyle resource on each change.
                    Text.color = _isError
                        ? ResourceScriptaleObject<BrabedexStyle>.Instance.ErrorTextColor
                        : _defaultColor;
                }
            }
        }
    }
}
