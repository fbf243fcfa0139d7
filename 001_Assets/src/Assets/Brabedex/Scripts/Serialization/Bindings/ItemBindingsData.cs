/*
 * Describes the serialized scroll bindings of an item, with one keyframe track for each bound
 * property. Deserialize rebuilds a live ItemBindings for the item, resolving each track's target
 * within the item's parent artboard. It never returns null, even when nothing resolves.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using JetBrains.Annotations;
using Brabedex.Scripts.Serialization.Converters;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Serialization.Bindings
{
  [System.Serializable]
  [JsonTypeName("ItemBindings")]
  public class ItemBindingsData : ISerializableObject
  {
    public readonly List<BindingKeyframesData> Properties;

    public bool IsEmpty
    {
      get { return Properties.IsEmpty(); }
    }

    public ItemBindingsData(ItemBindings bindings)
    {
      Properties =
        bindings.GetPropertiesKeyframes().Select(keyframes => new BindingKeyframesData(keyframes)).ToList();
    }

    public ItemBindingsData()
    {
      Properties = new List<BindingKeyframesData>();
    }
    [NotNull]
    public ItemBindings Deserialize(Symbol symbol, Item item)
    {
      var itemBindings = new ItemBindings(item);
      foreach (var keyframes in Properties)
      {
        foreach (var keyframe in keyframes.Keyframes)
        {
          // The target is the parent artboard itself when IsArtboard is set, otherwise an item
          // with that name in the artboard. Keyframes whose target is not found are skipped
          // without error.
          var bindedItem = keyframes.IsArtboard
            ? item.ParentArtboard
            : item.ParentArtboard.GetByName(keyframes.ItemName);
          if (bindedItem != null)
            itemBindings.DeserializeKeyframe(keyframes.PropertyName, bindedItem, keyframe);
        }
      }

      return itemBindings;
    }
  }
}
