/*
 * Lazily reads and imports the SVG file into a cached SVGAsset that size, validity and item media
 * all use, and drops that cache when the file is refreshed.
 */
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Architecture;
using Brabedex.Scripts.Media;
using Brabedex.Scripts.Media.SVG;
using Brabedex.Scripts.Serialization.Media;
using SVGImporter;
using System.IO;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Media
{
	public class SVGResource : MediaResource
	{
		private static readonly SVGImporterSettings _settings = ScriptableObject.CreateInstance<SVGImporterSettings>();

		private SVGAsset _asset;

		/// <summary>
		/// Reading Size, and so IsValid, can read and import the file through GetAsset.
		/// </summary>
		public override Vector2 Size => GetAsset().bounds.size;

		public override Sprite Icon => ResourceScriptaleObject<AssetsIcons>.Instance.Vector;

		public SVGResource(MediaManager manager, MediaResourceData data)
			: base(manager, data)
		{
		}

		public override ItemMedia CreateItemMedia(ItemBase item)
		{
			return new SVGMedia(item, this);
		}

		public override bool IsValid => Size != Vector2.zero;

		protected override void DoRefreshFile()
		{
			Object.Destroy(_asset);
			// Clearing the field makes the next GetAsset call reload from disk.
			_asset = null;
		}

		public SVGAsset GetAsset()
		{
			// Casting to Object uses Unity's equality, so a destroyed asset also counts as null.
			if ((Object)_asset == (Object)null)
			{
				string contents = File.ReadAllText(Path.Combine(Manager.ResourcesPath, ResourceFileName));
				// All instances share one settings object, so its fields are set before every
				// load.
				_settings.defaultSVGFormat = SVGAssetFormat.uGUI;
				_settings.defaultAntialiasing = true;
				_settings.defaultScale = 1f;
				_asset = SVGAsset.Load(contents, _settings);
			}
			return _asset;
		}
	}
}
