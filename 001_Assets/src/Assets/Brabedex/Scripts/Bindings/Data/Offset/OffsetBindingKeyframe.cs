/*
 * This keyframe stores its value as an offset from the parent's initial value. Reading it adds the
 * current initial value back, so changing the initial value shifts every such keyframe.
 */
using System;
using Assets.Brabedex.Scripts.Serialization.Bindings;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Data.Offset {
  public class OffsetBindingKeyframe : BindingKeyframe {
    public float Offset { get; private set; }

    protected OffsetBindingKeyframe(PropertyKeyframesBase parent, int scrollValue, object bindedValue) : base(parent, scrollValue, bindedValue) { }
    public OffsetBindingKeyframe(PropertyKeyframesBase parent) : base(parent) { }
    public OffsetBindingKeyframe() { }

    public override object BindedValue {
      // Example: with initial value 10, setting 25 stores offset 15. If the initial value then
      // becomes 20, the keyframe reads 35.
      get { return Offset + ToFloat(Parent.InitialValue); }
      set {
        Offset = ToFloat(value) - ToFloat(Parent.InitialValue);
        // The keyframe at position 0 always has offset 0 and so tracks the initial value. This
        // depends on ScrollValue being assigned before the value.
        if (ScrollValue == 0) {
          Offset = 0;
        }
      }
    }

    public override BindingKeyframe Clone() {
      return new OffsetBindingKeyframe(Parent, ScrollValue, BindedValue);
    }

    private float ToFloat(object value) {
      return Convert.ToSingle(value);
    }
    
    public override BindingKeyframeData Serialize() {
      return new OffsetKeyframeData(this);
    }

    public override void Deserialize(BindingKeyframeData data) {
      BindingKeyframeData keyframe = data;
      OffsetKeyframeData offsetKeyframeData = keyframe as OffsetKeyframeData;
      // Offset data is restored exactly as stored. Plain data carries an absolute value, which is
      // converted to an offset against the current initial value.
      if (offsetKeyframeData != null) {
        Offset = offsetKeyframeData.Offset;
        ScrollValue = offsetKeyframeData.ScrollValue;
      } else {
        ScrollValue = data.ScrollValue;
        Offset = ToFloat(data.BindedValue) - ToFloat(Parent.InitialValue);   
      }
    }
  }
}
