/*
 * A keyframe holds a value at one scroll position for one property of one item, and reaches that
 * item through its owning PropertyKeyframesBase. Position 0 makes it a static keyframe and any
 * other position a dynamic one. Apply writes the value straight to the parent's item property.
 * Subclasses react to value changes through OnSetValue and can replace how the value is stored and
 * serialized.
 */
using System;
using FullSerializer;
using Brabedex.Scripts.Bindings.Keyframes;
using Assets.Brabedex.Scripts.Serialization.Bindings;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.Bindings.Data {
  public class BindingKeyframe {
    public event Action ChangeEvent;

    public int ScrollValue;
    private object _bindedValue;

    /// <summary>
    /// Parent is not serialized, so Apply and any subclass that reads the parent need a keyframe
    /// built with one.
    /// </summary>
    [fsIgnore]
    public readonly PropertyKeyframesBase Parent;

    protected BindingKeyframe(PropertyKeyframesBase parent, int scrollValue, object bindedValue) {
      Parent = parent;
      ScrollValue = scrollValue;
      _bindedValue = bindedValue;
    }
    public BindingKeyframe(PropertyKeyframesBase parent) {
      Parent = parent;
    }

    public BindingKeyframe() { }

    public virtual KeyframeType Type {
      get {
        if (ScrollValue != 0) {
          return KeyframeType.Dynamic;
        }
        return KeyframeType.Static;
      }
    }

    [fsProperty]
    public virtual object BindedValue {
      get { return _bindedValue; }
      set {
        _bindedValue = value;
        OnSetValue();
      }
    }

    public virtual bool IsValid {
      get { return true; }
    }

    protected virtual void OnSetValue() { }

    public virtual void Apply() {
      Parent.Item.SetPropertyValue(Parent.PropertyName, BindedValue);
    }

    /// <summary>
    /// The protected constructor stores the value without running the setter, so OnSetValue is not
    /// called on the clone.
    /// </summary>
    public virtual BindingKeyframe Clone() {
      return new BindingKeyframe(Parent, ScrollValue, _bindedValue);
    }

    public void DispatchChange() {
      ChangeEvent.Dispatch();
    }
    
    public virtual BindingKeyframeData Serialize() {
      return new BindingKeyframeData(this);
    }
    
    public virtual void Deserialize(BindingKeyframeData data) {
      BindingKeyframeData keyframe = data;
      // ScrollValue is restored before BindedValue so that an overriding setter which reads the
      // position sees the restored one.
      ScrollValue = keyframe.ScrollValue;
      BindedValue = keyframe.BindedValue;
    }
  }
}
