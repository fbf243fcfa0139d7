/*
 * One owner item's keyframe bindings on itself or on other items are held here, grouped by bound
 * item and then by property name. Each group is created the first time it is accessed, through a
 * factory dictionary. Scroll positions, initial-state restores and refreshes are passed on to
 * every property's keyframes, but only for bound items that are alive, have keyframes and share
 * the owner's artboard. Removing a property's last keyframe restores its initial value and prunes
 * the emptied property and item entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Serialization.Bindings;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using FullSerializer;
using Mokus2D.Collections;

namespace Assets.Brabedex.Scripts.Bindings.Data {
  public class ItemBindings {
    public readonly Item Item;

    /// <summary>
    /// Maps each bound item to its per-property keyframes. GetOrCreate builds a missing entry with
    /// the factory given in the constructor.
    /// </summary>
    private readonly FactoryDictionary<ItemBase, ItemKeyframes> _keyframes;

    public ItemBindings(Item item) {
      Item = item;
      _keyframes = new FactoryDictionary<ItemBase, ItemKeyframes>((i) => new ItemKeyframes(this, i));
    }

    public bool IsEmpty {
      get { return _keyframes.IsEmpty(); }
    }

    public List<PropertyKeyframesBase> GetPropertiesKeyframesForView() {
      List<PropertyKeyframesBase> keyframes = new List<PropertyKeyframesBase>();
      foreach (var pair in _keyframes.Values) {
        // Each bound item contributes its property rows and then, if it still has bindable
        // properties with no keyframes, one dummy row for those.
        if (pair.HasBindings(Item)) {
          foreach (var propertyKeyframese in pair) {
            keyframes.Add(propertyKeyframese);
          }

          if (pair.HasFreeProperties) {
            keyframes.Add(new DummyBindingKeyframes(this, pair.Item));
          }
        }
      }
      return keyframes;
    }

    public List<PropertyKeyframesBase> GetPropertiesKeyframes() {
      return PropertyKeyframes().Where((i) => i.Item.IsAlive).ToList();
    }

    public void RestoreInitialState() {
      foreach (var property in PropertyKeyframes()) {
        property.RestoreInitialState();
      }
    }

    public void RefreshInitialValues() {
      foreach (var property in PropertyKeyframes()) {
        property.RefreshInitialValue();
      }
    }

    public void SetBinding(string propertyName, int scrollValue, ItemBase bindedItem, object bindedValue, out object oldValue) {
      // At position 0, with no keyframes yet for the property, the value goes straight to the item
      // and no keyframes are created; oldValue then holds the replaced value.
      if (scrollValue == 0 && !HasKeyframes(propertyName, bindedItem)) {
        oldValue = bindedItem.GetPropertyValue(propertyName);
        bindedItem.SetPropertyValue(propertyName, bindedValue);
        return;
      }

      AddKeyframe(propertyName, scrollValue, bindedItem, bindedValue, out oldValue);
    }

    public void AddKeyframe(string propertyName, int scrollValue, ItemBase bindedItem, object bindedValue) {
      object oldValue;
      AddKeyframe(propertyName, scrollValue, bindedItem, bindedValue, out oldValue);
    }

    private void AddKeyframe(string propertyName, int scrollValue, ItemBase bindedItem, object bindedValue, out object oldValue) {
      GetKeyframes(propertyName, bindedItem).SetKeyframe(scrollValue, bindedValue, out oldValue);
    }

    /// <summary>
    /// Missing item and property entries are created here, so even a read adds entries.
    /// </summary>
    public PropertyKeyframesBase GetKeyframes(string propertyName, ItemBase bindedItem) {
      return _keyframes.GetOrCreate(bindedItem).Get(propertyName);
    }

    private bool HasKeyframes(string propertyName, ItemBase bindedItem) {
      var itemKeyframes = _keyframes.TryGetValue(bindedItem);
      return itemKeyframes != null && itemKeyframes.Contains(propertyName);
    }

    public void RemoveBinding(string propertyName, int scrollValue, ItemBase bindedItem) {
      PropertyKeyframesBase keyframes = GetKeyframes(propertyName, bindedItem);
      keyframes.RemoveKeyframe(scrollValue);

      // For an interpolated property IsEmpty holds while only the default keyframe remains, so
      // removing its last other keyframe drops the whole property.
      if (keyframes.IsEmpty) {
        keyframes.RestoreInitialState();
        ItemKeyframes itemKeyframes = _keyframes.TryGetValue(bindedItem);
        itemKeyframes.Remove(propertyName);

        if (itemKeyframes.IsEmpty) {
          _keyframes.Remove(itemKeyframes.Item);
        }
      }
    }

    public object GetInitialValue(ItemBase item, string property) {
      ItemKeyframes itemKeyframes = _keyframes.TryGetValue(item);
      if (itemKeyframes != null) {
        PropertyKeyframesBase keyframes = itemKeyframes.TryGet(property);
        if (keyframes != null) {
          return keyframes.InitialValue;
        }
      }

      // An item or property with no keyframes falls back to the item's current value.
      return item.GetPropertyValue(property);
    }

    public void ApplyScrollPositon(int scrollPosition) {
      foreach (var property in PropertyKeyframes()) {
        property.ApplyScrollPosition(scrollPosition);
      }
    }

    public bool IsBindedTo(ItemBase item) {
      var itemBindings = _keyframes.TryGetValue(item);
      return itemBindings != null && !itemBindings.IsEmpty;
    }

    public List<string> GetFreeProperties(ItemBase item) {
      // The temporary ItemKeyframes is not stored, so asking adds no entry. With none stored,
      // every binding-enabled property counts as free.
      var itemKeyframes = _keyframes.TryGetValue(item) ?? new ItemKeyframes(this, item);
      return itemKeyframes.FreeProperties().ToList();
    }

    /// <summary>
    /// This lazy sequence feeds every method that passes calls on. It skips bound items that are
    /// dead, have no keyframes or sit on another artboard.
    /// </summary>
    private IEnumerable<PropertyKeyframesBase> PropertyKeyframes() {
      foreach (var keyframesFactoryPair in _keyframes.Values) {
        if (keyframesFactoryPair.HasBindings(Item)) {
          foreach (var keyframe in keyframesFactoryPair) {
            yield return keyframe;
          }
        }
      }
    }

    public void DeserializeKeyframe(string propertyName, ItemBase bindedItem, BindingKeyframeData keyframe) {
      // Entries are created as needed, and a keyframe already at the same position is replaced.
      GetKeyframes(propertyName, bindedItem).DeserializeKeyframe(keyframe);
    }
  }
}
