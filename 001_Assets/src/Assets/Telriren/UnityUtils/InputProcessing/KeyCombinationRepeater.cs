using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.InputProcessing
{
    // Raises KeyPressed when the combination gets pressed and then, while it stays pressed, after a
    // delay once every RepeatInterval seconds. The owner calls UpdateWithDeltaTime every frame.
    public class KeyCombinationRepeater
    {
        private const float RepeatDelay = 0.4f;

        private readonly KeyCombination _keys;
        private float _timeToRepeat;
        private bool _wasPressed;

        public event Action<KeyCombination> KeyPressed;

        public float RepeatInterval { get; set; } = 0.05f;

        public KeyCombinationRepeater(KeyCombination keys)
        {
            _keys = keys;
        }

        public void UpdateWithDeltaTime()
        {
            bool isPressed = _keys.IsPressed;
            if (isPressed && !_wasPressed)
            {
                _timeToRepeat = RepeatDelay;
                KeyPressed?.Invoke(_keys);
            }
            else if (isPressed)
            {
                _timeToRepeat -= Time.deltaTime;
                while (_timeToRepeat <= 0)
                {
                    _timeToRepeat += RepeatInterval;
                    KeyPressed?.Invoke(_keys);
                }
            }

            _wasPressed = isPressed;
        }
    }
}
