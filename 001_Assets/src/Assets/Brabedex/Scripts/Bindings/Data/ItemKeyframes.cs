/*
 * For one bound item, property names map to their keyframe collections, and KeyframesFactory
 * builds each collection the first time Get asks for it. ItemBindings enumerates these
 * collections. It asks whether they count for an owner: they must be non-empty, alive and on the
 * owner's artboard. It also lists the bindable properties that have no collection yet.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Mokus2D.Collections;

namespace Assets.Brabedex.Scripts.Bindings.Data {
  public class ItemKeyframes : IEnumerable<PropertyKeyframesBase> {
    private readonly FactoryDictionary<string, PropertyKeyframesBase> _propertyKeyframes;
    public readonly ItemBase Item;
    private readonly ItemBindings _bindings;

    public ItemKeyframes(ItemBindings bindings, ItemBase item) {
      Item = item;
      _bindings = bindings;
      _propertyKeyframes = new FactoryDictionary<string, PropertyKeyframesBase>(name => KeyframesFactory.Create(_bindings, Item, name));
    }

    public bool IsEmpty {
      get { return _propertyKeyframes.IsEmpty(); }
    }

    public bool HasFreeProperties {
      get { return FreeProperties().Any(); }
    }

    public bool HasBindings(ItemBase source) {
      return !IsEmpty && Item.IsAlive && Item.ParentArtboard == source.ParentArtboard;
    }

    public IEnumerator<PropertyKeyframesBase> GetEnumerator() {
      return _propertyKeyframes.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    public bool Contains(string propertyName) {
      return _propertyKeyframes.ContainsKey(propertyName);
    }

    public PropertyKeyframesBase TryGet(string propertyName) {
      return _propertyKeyframes.TryGetValue(propertyName);
    }

    public PropertyKeyframesBase Get(string propertyName) {
      // Get creates the collection on a miss; TryGet and Contains never create one.
      return _propertyKeyframes.GetOrCreate(propertyName);
    }

    public void Remove(string propertyName) {
      _propertyKeyframes.Remove(propertyName);
    }

    public IEnumerable<string> FreeProperties() {
      // A property is free when its binding is enabled and no collection exists for it under its
      // name.
      return Item.Properties.Where(p => p.Value.IsBindingEnabled && !Contains(p.Key)).Select(p => p.Key);
    }
  }
}
