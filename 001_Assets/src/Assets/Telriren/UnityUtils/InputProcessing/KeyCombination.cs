/*
 * Pairs a key with the required state of each of the four modifiers and tests it against Unity's
 * Input each time IsDown or IsPressed is read. Both checks test the main key first and then
 * require every modifier to match. On needs the left or right key held, Released needs both up,
 * and Any skips the check.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.InputProcessing
{
    public class KeyCombination
    {
        public KeyCode Key { get; }
        public KeyState Alt { get; }
        public KeyState Ctrl { get; }
        public KeyState Shift { get; }
        public KeyState Command { get; }

        public KeyCombination(KeyCode key, KeyState alt, KeyState control, KeyState shift, KeyState command)
        {
            Key = key;
            Alt = alt;
            Ctrl = control;
            Shift = shift;
            Command = command;
        }

        /// <summary>
        /// With the default every modifier must be up, so KeyCombination(KeyCode.S) does not match
        /// while Ctrl is held; pass KeyState.Any to ignore modifiers.
        /// </summary>
        public KeyCombination(KeyCode key, KeyState functionalKeysState = KeyState.Released)
            : this(key, functionalKeysState, functionalKeysState, functionalKeysState, functionalKeysState)
        {
        }

        /// <summary>
        /// True maps to On and false to Released, so this overload cannot express Any.
        /// </summary>
        public KeyCombination(KeyCode key, bool alt, bool control, bool shift, bool command)
            : this(key, ToState(alt), ToState(control), ToState(shift), ToState(command))
        {
        }

        /// <summary>
        /// True only in the frame the key goes down, while IsPressed holds for every frame it stays
        /// held.
        /// </summary>
        public bool IsDown => Input.GetKeyDown(Key) && AreFunctionalKeysMatching;

        public bool IsPressed => Input.GetKey(Key) && AreFunctionalKeysMatching;

        private bool AreFunctionalKeysMatching =>
            IsMatching(Alt, KeyCode.LeftAlt, KeyCode.RightAlt)
            && IsMatching(Ctrl, KeyCode.LeftControl, KeyCode.RightControl)
            && IsMatching(Shift, KeyCode.LeftShift, KeyCode.RightShift)
            && IsMatching(Command, KeyCode.LeftCommand, KeyCode.RightCommand);

        private static bool IsMatching(KeyState state, KeyCode left, KeyCode right)
        {
            switch (state)
            {
                case KeyState.On:
                    return Input.GetKey(left) || Input.GetKey(right);
                case KeyState.Released:
                    return !Input.GetKey(left) && !Input.GetKey(right);
                default:
                    return true;
            }
        }

        private static KeyState ToState(bool isOn)
        {
            return isOn ? KeyState.On : KeyState.Released;
        }
    }
}
