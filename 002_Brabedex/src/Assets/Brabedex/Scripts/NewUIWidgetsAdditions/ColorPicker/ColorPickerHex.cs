/*
 * Hex text field for a parent ColorPicker, kept in sync both ways. Picker changes rewrite the
 * field as #RRGGBB, and typed text is parsed back into the picker's RGB while its alpha is kept. A
 * _refreshingText flag stops the field's own rewrite from being parsed again. After a successful
 * parse the field is reselected a frame later so typing can continue.
 */
using System;
using System.Threading.Tasks;
using Telriren.Utils;
using Assets.Telriren.UnityTools.Behaviour;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.NewUIWidgetsAdditions.ColorPicker
{
    public class ColorPickerHex : BehaviourBase
    {
        public InputField InputField { get; private set; }
        private UIWidgets.ColorPicker _colorPicker;
        private const int TextLength = 6;
        private const string HexPrefix = "#";
        private readonly char[] HexPrefixChars;

        private Color32 Color
        {
            get
            {
                return _colorPicker.Color32;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _colorPicker = GetComponentInParent<UIWidgets.ColorPicker>();
            InputField = GetComponentInChildren<InputField>(true);
            InputField.onEndEdit.AddListener(OnEndEdit);
            InputField.onValueChanged.AddListener(OnTextChanged);
            // Any picker change, including one made by TryParseText, reformats the text; for
            // example, typed ff8000 becomes #FF8000.
            _colorPicker.OnChange.AddListener(_ => RefreshText());
            RefreshText();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SelectInputLater();
        }
        
        private async Task TryRefreshHexSelection()
        {
            if (EventSystem.current.currentSelectedGameObject != InputField.gameObject)
            {
                return;
            }
            SelectInputLater();
        }

        private async Task SelectInputLater()
        {
            await this.NextFrame();
            // Clearing the selection first makes Select take effect even when the field is already
            // selected.
            EventSystem.current.SetSelectedGameObject(null);
            InputField.Select();
        }

        private bool _refreshingText;

        private void OnTextChanged(string text)
        {
            // Parsing waits for six hex digits, so partial input such as #FF8 leaves the colour
            // alone; shorter text is applied only on end edit.
            text = text.Trim(HexPrefixChars);
            if (text.Length >= TextLength)
            {
                TryParseText(text);
            }
        }

        private void OnEndEdit(string text)
        {
            TryParseText(text);
        }

        public ColorPickerHex()
        {
            HexPrefixChars = HexPrefix.ToCharArray();
        }

        private void TryParseText(string text)
        {
            if (_refreshingText)
            {
                return;
            }
            if (text.StartsWith(HexPrefix))
            {
                text = text.Substring(1);
            }
            try
            {
                // Non-hex or empty text throws here and is caught below, leaving the colour
                // unchanged. More than eight digits also throws, because the value overflows uint.
                var color = ((int)uint.Parse(text, System.Globalization.NumberStyles.HexNumber)).ToRGB();
                
                color.a = _colorPicker.Color32.a;
                _colorPicker.Color32 = color;
                _colorPicker.OnChange.Invoke(_colorPicker.Color32);
                TryRefreshHexSelection();
            }
            catch (Exception)
            {
            }
        }

        private void RefreshText()
        {
            // Setting InputField.text raises onValueChanged, so the flag makes TryParseText ignore
            // this write.
            _refreshingText = true;
            InputField.text = string.Format("{0}{1:X02}{2:X02}{3:X02}", HexPrefix, Color.r, Color.g, Color.b);
            _refreshingText = false;
        }
    }
}
