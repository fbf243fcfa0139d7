/*
 * Wraps an engine mouse button index in a value type with equality on the index; values come only
 * from the three statics, a conversion from an InputButton, or default. The casts to int and
 * InputButton hand the index to the engine's APIs.
 */
using System;
using UnityEngine.EventSystems;

namespace Assets.Telriren.UnityUtils.UnityConstants
{
    // A mouse button by the engine's index (0 left, 1 right, 2 middle, as PointerEventData.InputButton
    // numbers them). A pointer event's button converts to it, so the two compare with ==; the
    // default value is Left.
    public struct MouseButton : IEquatable<MouseButton>
    {
        public static readonly MouseButton Left = new MouseButton(0);
        public static readonly MouseButton Right = new MouseButton(1);
        public static readonly MouseButton Middle = new MouseButton(2);

        private readonly int _index;

        private MouseButton(int index)
        {
            _index = index;
        }

        public static implicit operator MouseButton(PointerEventData.InputButton button)
        {
            // Lets a PointerEventData's button be passed or compared where a MouseButton is
            // expected.
            return new MouseButton((int) button);
        }

        public static explicit operator PointerEventData.InputButton(MouseButton button)
        {
            return (PointerEventData.InputButton) button._index;
        }

        /// <summary>
        /// Used by MouseButtonExtensions to query Input by index.
        /// </summary>
        public static explicit operator int(MouseButton button)
        {
            return button._index;
        }

        public static bool operator ==(MouseButton a, MouseButton b)
        {
            return a._index == b._index;
        }

        public static bool operator !=(MouseButton a, MouseButton b)
        {
            return a._index != b._index;
        }

        public bool Equals(MouseButton other)
        {
            return _index == other._index;
        }

        public override bool Equals(object obj)
        {
            return obj is MouseButton other && Equals(other);
        }

        /// <summary>
        /// Equal buttons share their index, so the index serves as the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return _index;
        }
    }
}
