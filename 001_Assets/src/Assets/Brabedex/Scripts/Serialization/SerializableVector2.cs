/*
 * A plain, serializable pair of floats used in saved data in place of Unity's Vector2. Implicit
 * conversions go both ways with Vector2, and one goes from Vector3, where z is dropped. ToString
 * formats through Vector2, so it prints as a Vector2 would.
 */
using Assets.Brabedex.Scripts.Serialization.Json;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Serialization
{
    [System.Serializable]
    [JsonTypeName("Vector2")]
    public struct SerializableVector2
    {
        public float X;
        public float Y;

        public SerializableVector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static implicit operator Vector2(SerializableVector2 value)
        {
            return new Vector2(value.X, value.Y);
        }

        public static implicit operator SerializableVector2(Vector2 value)
        {
            return new SerializableVector2(value.x, value.y);
        }

        public static implicit operator SerializableVector2(Vector3 value)
        {
            return new SerializableVector2(value.x, value.y);
        }

        public override string ToString()
        {
            return ((Vector2) this).ToString();
        }
    }
}
