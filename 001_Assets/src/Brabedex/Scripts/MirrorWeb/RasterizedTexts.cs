/*
 * Turns a text item's rasterized PNG into a sprite, caching it by item id. The file is read from
 * the RasterizedTexts folder under the workspace media resources path.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Telriren.UnityUtils.Utils;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.MirrorWeb
{
	public static class RasterizedTexts
	{
		static readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

		public static Sprite GetTexture(TextItem item)
		{
			Sprite sprite = null;
			// If no file exists, null is returned and nothing is cached, so the disk is checked
			// again on every later call.
			if (!_sprites.TryGetValue(item.Id, out sprite))
			{
				var path = Path.Combine(item.Workspace.MediaManager.ResourcesPath, "RasterizedTexts", Path.ChangeExtension(item.Id, ".png"));
				if (File.Exists(path))
				{
					var tex = BrabedexTextureUtil.LoadTexture(path, false);
					// A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
					sprite = Sprite.Create(tex, tex.Rect(), Vector2.zero);
					_sprites.Add(item.Id, sprite);
				}
			}

			return sprite;
		}
	}
}
