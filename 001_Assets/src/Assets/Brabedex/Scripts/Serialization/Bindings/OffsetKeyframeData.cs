/*
 * Describes a keyframe that stores a float offset; the base BindedValue is cleared, so only the
 * offset is saved for this kind.
 */
using Assets.Brabedex.Scripts.Bindings.Data.Offset;
using Assets.Brabedex.Scripts.Serialization.Json;

namespace Assets.Brabedex.Scripts.Serialization.Bindings
{
  [JsonTypeName("OffsetKeyframe")]
  public class OffsetKeyframeData : BindingKeyframeData
  {
    public float Offset;

    public OffsetKeyframeData(OffsetBindingKeyframe keyframe) : base(keyframe)
    {
      Offset = keyframe.Offset;
      BindedValue = null;
    }

    public OffsetKeyframeData()
    {
    }
  }
}
