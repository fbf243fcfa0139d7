/*
 * Serialized root that holds a symbol's artboards as its children and rebuilds them into an
 * ArtboardsRoot. A name-to-artboard cache, excluded from serialization, is filled while children
 * are serialized and on lookup after loading. Initialize must supply the items processor before
 * Deserialize, because CreateItem passes it to the new root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using FullSerializer;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
	[Serializable, JsonTypeName("Artboards"), fsObject]
	public class ArtboardsRootData : ItemBaseData
	{
		public ArtboardsRootData(ItemBase item, ISerializationConfig config) : base(item, config)
		{
		}

		public ArtboardsRootData()
		{
		}

		public ArtboardData GetArtboard(string name)
		{
			// After loading the cache starts empty, so the first lookup of a name scans Children
			// and caches the match. First throws when no child has that name.
			ArtboardData data = _artboards.TryGetValue(name);
			if (data == null) {
				data = (ArtboardData) Children.First(d => ((ArtboardData) d).Name == name);
				_artboards.Add(data.Name, data);
			}
			return data;
		}

		[fsIgnore]
		private Dictionary<string, ArtboardData> _artboards = new Dictionary<string, ArtboardData>();

		public override ItemType ItemType {
			get { return ItemType.None; }
		}

		public void Initialize(IItemsProcessor processor)
		{
			_processor = processor;
		}

		private IItemsProcessor _processor;

		protected override void OnSerializeChild(ISerializedItemData child)
		{
			base.OnSerializeChild(child);
			ArtboardData artboard = (ArtboardData) child;
			// The indexer is used rather than Add, so a later artboard with the same name replaces
			// the earlier cache entry.
			_artboards[artboard.Name] = artboard;
		}

		public ArtboardsRoot Deserialize(Symbol symbol, DeserializationConfig config = null)
		{
			// Pastes with no parent and casts the result to the root type.
			return (ArtboardsRoot) Paste(symbol, null, config);
		}

		protected override ItemBase CreateItem(Symbol symbol)
		{
		    ArtboardsRoot root = symbol.GameObject.ForceComponent<ArtboardsRoot>();
			root.Initialize(symbol, _processor);
			return root;
		}
	}
}
