/*
 * Chooses the keyframe collection class from a property's declared binding type, and throws for a
 * binding type it does not handle.
 */
using System;
using Assets.Brabedex.Scripts.Bindings.Data.Discrete;
using Assets.Brabedex.Scripts.Bindings.Data.Offset;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Data {
  public static class KeyframesFactory {
    public static PropertyKeyframesBase Create(ItemBindings bindings, ItemBase item, string propertyName) {
      BindingType type = item.Properties[propertyName].Attribute.BindingType;
      switch (type) {
        case BindingType.Interpolated:
          // The test is on the current value's runtime type. A float interpolated property gets
          // offset keyframes, while other interpolated values, a boxed int included, get plain
          // interpolation.
          if (item.GetPropertyValue(propertyName) is float) {
            return new OffsetPropertyKeyframes(bindings, item, propertyName);
          }
          return new InterpolatedPropertyKeyframes(bindings, item, propertyName);
        case BindingType.SelectedArtboard:
          return new SelectedArtboardKeyframes(bindings, item, propertyName);
        case BindingType.Discrete:
          return new DiscreteKeyframes(bindings, item, propertyName);
      }

      throw new Exception(string.Format("Can't create bindings for type: {0} property: {1}", type, propertyName));
    }
  }
}
