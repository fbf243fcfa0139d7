/*
 * These keyframes blend a property's value between neighbouring keyframes as the scroll position
 * changes. A default keyframe at position 0 holds the initial value and is kept in step whenever
 * that value is refreshed or set. Reading a position returns an exact keyframe's value, clamps to
 * the first or last keyframe outside their range, or blends the two surrounding keyframes.
 */
using Brabedex.Scripts.Bindings.Keyframes;
using Assets.Brabedex.Scripts.Tweens;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Telriren.Utils;

namespace Assets.Brabedex.Scripts.Bindings.Data {

  public class InterpolatedPropertyKeyframes : PropertyKeyframesBase {
    /// <summary>
    /// The default keyframe at 0 is the one entry always present, so a count of one or fewer means
    /// there are no other keyframes.
    /// </summary>
    private const int EmptyCount = 1;
    private readonly BindingKeyframe _defaultKeyframe;

    private readonly List<int> _scrollPositionsList = new List<int>();

    public override bool IsEmpty {
      get { return Keyframes.Count <= EmptyCount; }
    }

    public InterpolatedPropertyKeyframes(ItemBindings itemBindings, ItemBase item, string propertyName)
      : base(itemBindings, item, propertyName) {
      // A null property name builds no default keyframe. The base constructor calls
      // RefreshInitialValue before _defaultKeyframe is assigned, which is why the overrides below
      // check it for null.
      if (PropertyName != null) {
        _defaultKeyframe = CreateDefaultKeyframe(item, propertyName);
      }
    }

    protected virtual BindingKeyframe CreateDefaultKeyframe(ItemBase item, string propertyName) {
      object oldValue;
      // SetKeyframe at position 0 also stores the initial value and writes it to the item.
      return SetKeyframe(0, InitialValue, out oldValue);
    }

    public override void RefreshInitialValue() {
      base.RefreshInitialValue();
      if (_defaultKeyframe != null) {
        _defaultKeyframe.BindedValue = Item.GetPropertyValue(PropertyName);
      }
    }

    protected override void ScrollTo(int oldPosition, int newPosition) {
      object value = GetPropertyValue(newPosition);
      Item.SetPropertyValue(PropertyName, value);
    }

    public override object GetPropertyValue(int scrollPosition) {
      if (IsEmpty) {
        return Item.GetPropertyValue(PropertyName);
      }

      return GetInterpolatedValue(scrollPosition);
    }

    protected virtual object GetInterpolatedValue(int scrollPosition) {
      object value;
      if (Keyframes.ContainsKey(scrollPosition)) {
        value = Keyframes[scrollPosition].BindedValue;
      } else {
        // Example: with keyframes at 0 and 100, position 25 gives insert index 1, so the keyframes
        // at 0 and 100 are blended by where 25 falls between their scroll values.
        int insertIndex = GetInsertIndex(scrollPosition);

        if (insertIndex == 0) {
          value = Keyframes.Values.First().BindedValue;
        } else if (insertIndex >= Keyframes.Count) {
          value = Keyframes.Values.Last().BindedValue;
        } else {
          BindingKeyframe keyframe1 = Keyframes.Values[insertIndex - 1];
          BindingKeyframe keyframe2 = Keyframes.Values[insertIndex];
          float lerp = Maths.InverseLerp(scrollPosition, keyframe1.ScrollValue, keyframe2.ScrollValue);
          value = Interpolators.Lerp(keyframe1.BindedValue, keyframe2.BindedValue, lerp);
        }
      }
      return value;
    }

    private int GetInsertIndex(int scrollPosition) {
      // The list is reused, so it is cleared first to drop keys left from an earlier call.
      _scrollPositionsList.Clear();
      _scrollPositionsList.AddRange(Keyframes.Keys);
      int index = _scrollPositionsList.BinarySearch(scrollPosition);
      // A miss returns the bitwise complement of the insertion point. For keys 0, 50 and 100 and
      // position 70 that is ~2, which is turned back into 2.
      if (index < 0) {
        index = ~index;
      }
      return index;
    }

    public override void SetInitialValue(object value) {
      base.SetInitialValue(value);
      if (_defaultKeyframe != null) {
        _defaultKeyframe.BindedValue = value;
      }
    }
  }
}
