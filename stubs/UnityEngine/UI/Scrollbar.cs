// Stand-in for the Unity engine: UnityEngine.UI.Scrollbar. value (0..1) raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only value and its event; Unity's Scrollbar also has size, steps and a handle.
    /// </summary>
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        private float _value;
        private ScrollEvent _onValueChanged = new ScrollEvent();

        protected Scrollbar()
        {
        }

        public float value
        {
            get { return _value; }
            set
            {
                value = Mathf.Clamp01(value);
                if (_value == value)
                {
                    return;
                }
                _value = value;
                _onValueChanged.Invoke(_value);
            }
        }

        public ScrollEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }
    }
}
