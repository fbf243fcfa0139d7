/*
 * Describes one serializable keyframe, pairing a scroll value with the value bound at that point;
 * it is built from a live keyframe or from raw values, or empty for the deserializer.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Serialization.Json;

namespace Assets.Brabedex.Scripts.Serialization.Bindings
{
  [JsonTypeName("BindingKeyframe")]
  public class BindingKeyframeData
  {
    public int ScrollValue;
    public object BindedValue;

    public BindingKeyframeData(BindingKeyframe keyframe)
    {
      ScrollValue = keyframe.ScrollValue;
      BindedValue = keyframe.BindedValue;
    }

    public BindingKeyframeData(int scrollValue, object bindedValue)
    {
      ScrollValue = scrollValue;
      BindedValue = bindedValue;
    }

    public BindingKeyframeData()
    {
    }
  }
}
