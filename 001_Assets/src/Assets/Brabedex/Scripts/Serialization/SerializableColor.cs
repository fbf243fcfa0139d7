/*
 * Packs an RGBA colour into one 32-bit value with red in the highest byte and alpha in the lowest,
 * written through a hex converter, and converts implicitly to and from Unity's Color32 and Color.
 * Each channel setter rebuilds the whole value from the new channel and the other three current
 * ones.
 */
using FullSerializer;
using global::Brabedex.Scripts.Serialization.Converters;
using Assets.Brabedex.Scripts.Serialization.Json;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Serialization
{
  [System.Serializable]
  [JsonTypeName("Color")]
  public struct SerializableColor
  {
    [fsProperty(Converter = typeof(HexColorConverter))]
    public uint Value;

    public SerializableColor(byte r, byte g, byte b, byte a) : this()
    {
      Set(r, g, b, a);
    }

    [fsIgnore]
    public byte R
    {
      get { return (byte) (Value >> 24); }
      set { Set(value, G, B, A); }
    }

    [fsIgnore]
    public byte G
    {
      // Shifting left by 8 drops red, and shifting right by 24 then leaves green; for example
      // 0x11223344 gives 0x22.
      get { return (byte) ((Value << 8) >> 24); }
      set { Set(R, value, B, A); }
    }

    [fsIgnore]
    public byte B
    {
      get { return (byte) ((Value << 16) >> 24); }
      set { Set(R, G, value, A); }
    }

    [fsIgnore]
    public byte A
    {
      // Modulo 256 keeps only the lowest byte, which holds alpha.
      get { return (byte) (Value % (1 << 8)); }
      set { Set(R, G, B, value); }
    }

    private void Set(uint r, uint g, uint b, uint a)
    {
      // For example, channels (1, 2, 3, 4) give 0x01020304.
      Value = (r << 24) + (g << 16) + (b << 8) + a;
    }

    public static implicit operator Color32(SerializableColor value)
    {
      return new Color32(value.R, value.G, value.B, value.A);
    }

    public static implicit operator SerializableColor(uint value)
    {
      return new SerializableColor { Value = value };
    }

    public static implicit operator SerializableColor(Color32 value)
    {
      return new SerializableColor(value.r, value.g, value.b, value.a);
    }

    public static implicit operator Color(SerializableColor value)
    {
      // Conversion to Color goes through Color32, so channels are stored as bytes and finer float
      // precision is lost.
      return (Color32) value;
    }

    public static implicit operator SerializableColor(Color value)
    {
      return (Color32) value;
    }
  }
}
