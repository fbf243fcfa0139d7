/*
 * Snapshot of an item taken at construction: its tween-enabled property values, artboard position
 * and global rotation. Apply writes these back and then reports each property's resulting value to
 * the parent artboard.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Preview
{
  public class ItemState
  {
    public readonly string Name;
    public readonly ItemType Type;
    private readonly Vector2 _positionInArtboard;
    private readonly float _rotation;
    private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

    public ItemState(ItemBase item)
    {
      Name = item.ItemName;
      Type = item.ItemType;

      foreach (ItemPropertyData property in item.Properties.Values)
      {
        if (property.IsTweenEnabled)
        {
          _properties.Add(property.Name, item.GetPropertyValue(property.Name));
        }
      }

      _positionInArtboard = item.PositionInArtboard;
      _rotation = item.GlobalRotation();
    }

    public void Apply(ItemBase item)
    {
      foreach (var pair in _properties)
      {
        item.SetPropertyValue(pair.Key, pair.Value);
      }

      // Rotation is restored only for Item instances; other ItemBase types get position and
      // properties only.
      item.PositionInArtboard = _positionInArtboard;

      (item as Item)?.SetGlobalRotation(_rotation);

      // The value is read back after every set, so the artboard receives what the item actually
      // holds.
      foreach (var pair in _properties)
        item.ParentArtboard.SetAnimationValue(item, pair.Key, item.GetPropertyValue(pair.Key));
    }
  }
}
