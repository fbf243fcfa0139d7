// Stands in for the New UI Widgets package (not to be had): Spinner, an input field holding a whole
// number. Setting Value shows it as the text; edited text that is a number becomes the Value when
// the edit ends, and other text is put back to the Value.
using UnityEngine.UI;

namespace UIWidgets
{
    public class Spinner : InputField
    {
        private int _value;

        public int Value
        {
            get => _value;
            set
            {
                _value = value;
                text = value.ToString();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            onEndEdit.AddListener(OnEndEdit);
        }

        private void OnEndEdit(string value)
        {
            Value = int.TryParse(value, out int number) ? number : _value;
        }
    }
}
