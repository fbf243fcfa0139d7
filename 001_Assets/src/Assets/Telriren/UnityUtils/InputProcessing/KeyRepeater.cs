/*
 * Wraps a KeyCombinationRepeater with every modifier set to Any and passes on only the key code,
 * so the owner must still call UpdateWithDeltaTime each frame.
 */
using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.InputProcessing
{
    // Repeats one key whatever the modifier keys are (see KeyCombinationRepeater).
    public class KeyRepeater
    {
        private readonly KeyCombinationRepeater _repeater;

        public event Action<KeyCode> KeyPressed;

        public KeyRepeater(KeyCode key)
        {
            _repeater = new KeyCombinationRepeater(new KeyCombination(key, KeyState.Any));
            _repeater.KeyPressed += keys => KeyPressed?.Invoke(keys.Key);
        }

        public void UpdateWithDeltaTime()
        {
            _repeater.UpdateWithDeltaTime();
        }
    }
}
