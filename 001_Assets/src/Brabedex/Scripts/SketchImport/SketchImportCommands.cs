/*
 * Helpers for the Sketch import: a lookup of workspace items by their Sketch id, and transform
 * math that places an item from a layer's frame, origin and rotation.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Data;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using Brabedex.Scripts.SyncImport;
using System.Collections.Generic;
using UnityEngine;
using Assets.Brabedex.Scripts.Constants;

namespace Brabedex.Scripts.SketchImport {
  public class SketchObjectsCache {

    private readonly Dictionary<string, ItemBase> _cache = new Dictionary<string, ItemBase>();

    /// <summary>
    /// Dictionary.Add throws if an item with the same SketchId is already cached.
    /// </summary>
    public void AddItem(ItemBase item) {
      _cache.Add(item.SketchId, item);
    }

    public ItemBase TryGetItem(string id) {
      return _cache.TryGetValue(id);
    }

    /// <summary>
    /// A new dictionary with the same entries, so callers can iterate it while the cache changes;
    /// the items themselves are shared.
    /// </summary>
    public Dictionary<string, ItemBase> CopyCache() {
      return new Dictionary<string, ItemBase>(_cache);
    }

    public void RemoveItem(ItemBase item) {
      _cache.Remove(item.SketchId);
    }

  }



  public static class SketchUtil {

    static readonly Vector2 Center = new Vector2(0.5f, 0.5f);

    public static void RotateAroundCenter(Item item, float rotation) {
      RotateAroundCenter(item, rotation, Center);
    }

    static void RotateAroundCenter(Item item, float rotation, Vector2 centerAnchor) {
      using (new KeepGlobalAnchorPosition(item.RectTransform, centerAnchor)) {
        item.Rotation = rotation;
      }
    }

    public static void ApplyItemTransform(Item item, Vector2 position, float rotation) {
      ApplyItemTransform(item, position, rotation, Center);
    }

    public static void ApplyItemTransform(Item item, Vector2 position, float rotation, Vector2 centerAnchor) {
      // Rotation is cleared first so the position is set on the unrotated item, then applied
      // around the anchor.
      item.Rotation = 0;
      item.LocalPosition = position;
      RotateAroundCenter(item, rotation, centerAnchor);
    }

    public static void ApplyItemTransform(Item item, SketchLayer layer) {
      item.Opacity = layer.Opacity;

      // InfluenceRect takes precedence over Frame. With neither, the size is left unchanged and
      // the default centre anchor is used.
      var frame = layer.InfluenceRect ?? layer.Frame;
      if (frame != null) {
        item.Width = frame.Width;
        item.Height = frame.Height;

        // Origin as a fraction of the frame, with y flipped: origin (20,20) in a frame at (10,10)
        // sized (100,40) gives (0.1,0.25), and so anchor (0.1,0.75).
        var origin = (layer.Origin - frame.Postion) / frame.Size;
        item.Anchor = new Vector2(origin.x, 1 - origin.y);

        // Half the layer size, as a fraction of the frame and scaled per axis by AxisDirection, is
        // added to the anchor to get the rotation pivot.
        var localCenter = item.Anchor + (layer.Size / frame.Size).Multiply(WorkspaceConstants.AxisDirection) / 2;

        ApplyItemTransform(item, layer.UnityOrigin, layer.Rotation, localCenter);
      } else {
        ApplyItemTransform(item, layer.UnityOrigin, layer.Rotation);
      }

    }

    

    private static string GetSketchResourceFullPath(Workspace workspace, string path) {
      // Only the file name of path is kept, so any directories in it are dropped.
      return System.IO.Path.Combine(DebugConstants.SketchImportFolder, System.IO.Path.GetFileName(path));
    }


  }

}
