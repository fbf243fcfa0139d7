/*
 * Describes one serializable keyframe track for a single property of a single item. The target is
 * identified by item name, or by a flag that points to the owning artboard. The live keyframes
 * object produces the list of keyframes itself.
 */
using System;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.WorkspaceItems;
using JetBrains.Annotations;

namespace Assets.Brabedex.Scripts.Serialization.Bindings
{
  [System.Serializable]
  [JsonTypeName("BindingKeyframes")]
  public class BindingKeyframesData
  {
    public readonly List<BindingKeyframeData> Keyframes;
    public string PropertyName;
    public string ItemName;
    public bool IsArtboard;

    public BindingKeyframesData(PropertyKeyframesBase keyframes)
    {
      PropertyName = keyframes.PropertyName;
      ItemName = keyframes.Item.ItemName;
      // When this is true, ItemNameData is ignored on load and the owning artboard itself becomes
      // the binding target.
      IsArtboard = keyframes.Item.ItemType == ItemType.Artboard;
      Keyframes = keyframes.Serialize();
    }


    public BindingKeyframesData()
    {
      // Deserialization starts from an empty keyframe list.
      Keyframes = new List<BindingKeyframeData>();
    }
  }
}
