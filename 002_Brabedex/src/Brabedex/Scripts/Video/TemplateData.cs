/*
 * Locates a template folder under StreamingAssets/Templates, optionally inside a group folder, and
 * reads or writes the data.json corner configuration in it. Config reads the file on first access
 * and caches it, while LoadConfigFromFile reads it fresh without caching.
 */
using System.IO;
using Mokus.UnitySerialization;
using UnityEngine;

namespace Brabedex.Scripts.Video
{
	public class TemplateData
	{
		private const string DataFile = "data.json";
		private const string TemplatesFolder = "Templates";

		public readonly string Name;
		public readonly string Path;
		private readonly string _groupFolder;

		public virtual string Folder
		{
			get
			{
				var folder = _groupFolder == null ? TemplatesFolder : System.IO.Path.Combine(TemplatesFolder, _groupFolder);
				return System.IO.Path.Combine(Application.streamingAssetsPath, folder, Path);
			}
		}

		private string FullFilePath
		{
			get { return System.IO.Path.Combine(Folder, DataFile); }
		}

		private TemplateCoords _config;

		public TemplateCoords Config
		{
			get { return _config ?? (_config = LoadConfigFromFile()); }
		}

		public bool HasShadow
		{
			// Checks the file system again on each access.
			get { return File.Exists(System.IO.Path.Combine(Folder, TemplateImages.ShadowFileName)); }
		}

		private TemplateData()
		{
		}

		public TemplateData(string name, string path) : this()
		{
			Name = name;
			Path = path;
		}

		public TemplateData(string groupFolder, string name, string path) : this()
		{
			Name = name;
			Path = path;
			_groupFolder = groupFolder;
		}

		public TemplateCoords LoadConfigFromFile()
		{
			return JsonUtil.DeserializeFile<TemplateCoords>(FullFilePath);
		}

		public void SaveConfigToFile()
		{
			// Writes the cached config, which is set only after Config has been read; configs
			// returned by LoadConfigFromFile are not what gets saved.
			JsonUtil.Serialize(_config, FullFilePath);
		}
	}
}
