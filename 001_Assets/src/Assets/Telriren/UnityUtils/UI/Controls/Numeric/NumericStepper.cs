/*
 * Keeps an optional float, clamps it to optional bounds and shows it as text in its child input
 * field. Two child buttons, found by name, step the value by Step. Every user change goes through
 * ChangeByUser, which sets Value and then raises both events. Setting Min or Max re-applies the
 * current value, so it is clamped to the new bound at once.
 */
using System;
using System.Globalization;
using Assets.Externals.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Externals.Telriren.UnityUtils.UnityEditor.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UI.Controls.Numeric
{
    // A number in an input field with buttons that step it up and down, kept between Min and Max.
    // A change by the user raises ValueChangeEvent and then ValueChangeEndEvent; setting Value
    // from code raises neither.
    public class NumericStepper : RectTransformBehaviour, IValueControl
    {
        /// <summary>
        /// The child buttons must carry exactly these names, since DoInitialize subscribes to both.
        /// </summary>
        private const string UpButtonName = "UpButton";
        private const string DownButtonName = "DownButton";

        private float? _value;
        private float? _min;
        private float? _max;

        public event Action<NumericStepper> ValueChangeEvent;
        public event Action<NumericStepper> ValueChangeEndEvent;

        public InputField InputField { get; private set; }
        public Button UpButton { get; private set; }
        public Button DownButton { get; private set; }

        public float Step { get; set; } = 1;
        public string Format { get; set; } = "0.##";

        public NullableEditorFloat Min
        {
            set
            {
                _min = value.GetValue();
                Value = _value;
            }
        }

        public NullableEditorFloat Max
        {
            set
            {
                _max = value.GetValue();
                Value = _value;
            }
        }

        public float? Value
        {
            get { return _value; }
            set
            {
                Initialize();
                // Null stays null and shows an empty field; a number is clamped first, so setting
                // 12 with Max 10 stores and shows 10.
                _value = value.HasValue ? Clamp(value.Value) : (float?) null;
                InputField.text = _value.HasValue ? ToText(_value.Value) : string.Empty;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            InputField = GetComponentInChildren<InputField>(true);
            // A typed value is taken only when editing ends, not on each keystroke.
            InputField.onEndEdit.AddListener(OnEndEdit);
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                if (button.name == UpButtonName)
                {
                    UpButton = button;
                }
                else if (button.name == DownButtonName)
                {
                    DownButton = button;
                }
            }

            // An empty stepper counts as 0, so Up with Step 1 gives 1; the events fire even when
            // clamping leaves the value unchanged.
            UpButton.onClick.AddListener(() => ChangeByUser((_value ?? 0) + Step));
            DownButton.onClick.AddListener(() => ChangeByUser((_value ?? 0) - Step));
        }

        protected virtual string ToText(float value)
        {
            // The invariant culture with "0.##" writes 1.234 as "1.23", with a point as the
            // decimal sign.
            return value.ToString(Format, CultureInfo.InvariantCulture);
        }

        protected virtual bool TryParse(string text, out float value)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private void OnEndEdit(string text)
        {
            if (TryParse(text, out float value))
            {
                ChangeByUser(value);
            }
            else
            {
                // Text that fails to parse is discarded by rewriting the field from the current
                // value.
                Value = _value;
            }
        }

        private void ChangeByUser(float value)
        {
            Value = value;
            ValueChangeEvent?.Invoke(this);
            ValueChangeEndEvent?.Invoke(this);
        }

        /// <summary>
        /// Min is applied before Max, so if Min exceeds Max the result is Max: with Min 5 and Max
        /// 3, an input of 4 becomes 3.
        /// </summary>
        private float Clamp(float value)
        {
            if (_min.HasValue)
            {
                value = Mathf.Max(value, _min.Value);
            }

            if (_max.HasValue)
            {
                value = Mathf.Min(value, _max.Value);
            }

            return value;
        }
    }
}
