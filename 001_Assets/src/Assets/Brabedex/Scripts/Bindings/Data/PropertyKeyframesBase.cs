/*
 * One property's keyframes on one item are kept here in a SortedList keyed by scroll position.
 * Subclasses decide through ScrollTo how a scroll position becomes a property value. Through
 * CreateKeyframe they choose the keyframe type, which deserialization uses too. Every add, update,
 * remove or load raises ChangeEvent. Position 0 also sets the initial value, which SetInitialValue
 * stores and writes to the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Serialization.Bindings;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Bindings.Data {
  public abstract class PropertyKeyframesBase {
    public string PropertyName { get; private set; }
    public readonly ItemBase Item;
    public readonly ItemBindings Bindings;

    protected readonly SortedList<int, BindingKeyframe> Keyframes = new SortedList<int, BindingKeyframe>();

    private object _initialValue;

    private int _scrollPosition;
    public BindingKeyframe DraggingKeyframe;

    public event Action<PropertyKeyframesBase> ChangeEvent;

    public PropertyKeyframesBase(ItemBindings bindings, ItemBase item, string propertyName) {
      Item = item;
      Bindings = bindings;
      PropertyName = propertyName;
      // This virtual call runs during construction, so subclass overrides execute before their own
      // constructors have assigned their fields.
      RefreshInitialValue();
    }

    public object InitialValue {
      // An animation value from the parent artboard wins, and the stored value is used only when
      // that value is null. ApplyInitialValue writes the stored value directly.
      get { return Item.ParentArtboard.GetAnimationValue(Item, PropertyName) ?? _initialValue; }
    }

    public virtual void RefreshInitialValue() {
      _initialValue = Item.GetPropertyValue(PropertyName);
    }

    public virtual bool IsEmpty {
      get { return Keyframes.IsEmpty(); }
    }

    public virtual BindingKeyframe CreateKeyframe() {
      return new BindingKeyframe(this);
    }

    public virtual bool ShowConnections {
      get { return true; }
    }

    public void ApplyInitialValue() {
      Item.SetPropertyValue(PropertyName, _initialValue);
    }

    public void RestoreInitialState() {
      ApplyInitialValue();
      _scrollPosition = 0;
    }

    public void ApplyScrollPosition(int scrollPosition) {
      // While a keyframe is being dragged, its own value is applied instead of scrolling. The
      // position is recorded either way and is passed as oldPosition on the next call.
      if (DraggingKeyframe != null) {
        DraggingKeyframe.Apply();
      } else {
        ScrollTo(_scrollPosition, scrollPosition);
      }
      _scrollPosition = scrollPosition;
    }

    protected abstract void ScrollTo(int oldPosition, int newPosition);

    public virtual object GetPropertyValue(int scrollPosition) {
      return Item.GetPropertyValue(PropertyName);
    }

    public List<BindingKeyframe> GetKeyframes() {
      return new List<BindingKeyframe>(Keyframes.Values);
    }

    public List<BindingKeyframeData> Serialize() {
      // Keyframes whose IsValid is false are left out.
      return Keyframes.Values.Where(k => k.IsValid).Select(k => k.Serialize()).ToList();
    }

    public BindingKeyframe SetKeyframe(int scrollValue, object bindedValue) {
      object oldValue;
      return SetKeyframe(scrollValue, bindedValue, out oldValue);
    }

    public void RemoveKeyframe(int scrollValue) {
      Keyframes.Remove(scrollValue);
      ChangeEvent.Dispatch(this);
    }
    
    public void DeserializeKeyframe(BindingKeyframeData data) {
      BindingKeyframe keyframe = CreateKeyframe();
      keyframe.Deserialize(data);

      // The indexer replaces any keyframe already at that position.
      Keyframes[data.ScrollValue] = keyframe;
      ChangeEvent.Dispatch(this);
    }

    public BindingKeyframe SetKeyframe(int scrollValue, object bindedValue, out object oldValue) {
      if (scrollValue == 0) {
        SetInitialValue(bindedValue);
      }
      var keyframe = Keyframes.TryGetValue(scrollValue);
      if (keyframe != null) {
        oldValue = keyframe.BindedValue;
      } else {
        // A newly created keyframe reports oldValue as null.
        oldValue = null;
        keyframe = CreateKeyframe();
        Keyframes.Add(scrollValue, keyframe);
      }

      // ScrollValue is set first because OffsetBindingKeyframe's value setter reads it.
      keyframe.ScrollValue = scrollValue;
      keyframe.BindedValue = bindedValue;
      keyframe.DispatchChange();

      ChangeEvent.Dispatch(this);
      return keyframe;
    }

    public virtual void SetInitialValue(object value) {
      _initialValue = value;
      Item.SetPropertyValue(PropertyName, value);
    }

    public int GetClosestKeyframe(int value) {
      int insertIndex = Keyframes.GetInsertIndex(value);
      int? left = insertIndex != 0 ? (int?)Keyframes.Values[insertIndex - 1].ScrollValue : null;
      int? right = insertIndex != Keyframes.Count ? (int?)Keyframes.Values[insertIndex].ScrollValue : null;

      // With neighbours at 0 and 100, a value of 40 picks 0. A tie at 50 picks 100, because the
      // comparison is strict.
      if (left != null && right != null) {
        return (global::Assets.Telriren.UnityUtils.UnityExtensions.MathExtensions.Abs(left.Value - value) < global::Assets.Telriren.UnityUtils.UnityExtensions.MathExtensions.Abs(right.Value - value) ? left : right).Value;
      }

      // With no keyframes both sides are null, and reading Value throws InvalidOperationException.
      return (left ?? right).Value;
    }
  }
}
