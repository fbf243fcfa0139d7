/*
 * Serializable artboard snapshot, written under the JSON type name "Artboard", that adds
 * transitions to the base item data. The artboard is created through the symbol and sized from the
 * symbol's ArtboardSize property. When a config is given, it is also registered by its Name.
 * Transitions are restored in RestoreItemsDependent before the base restore runs.
 */
#region

using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;
using UnityEngine;

#endregion

namespace Assets.Brabedex.Scripts.CopyPaste.Items
{
	[JsonTypeName("Artboard")]
	[System.Serializable]
	public class ArtboardData : ItemBaseData
	{
		public readonly List<ArtboardTransitionData> Transitions;

		public ArtboardData(Artboard artboard, ISerializationConfig config) : base(artboard, config)
		{
			// Transitions are serialized in addition to the data the base constructor captures.
			Transitions = artboard.Transitions.Serialize();
		}

		public ArtboardData()
		{
			// The default Name is the string form of ItemType.Artboard.
			Name = ItemType.Artboard.ToString();
		}

		public override ItemType ItemType => ItemType.Artboard;

		protected override ItemBase CreateItem(Symbol symbol)
		{
			var artboard = symbol.CreateArtboard();
			// The artboard size comes from the symbol's properties, not from the serialized item.
			artboard.Resize((Vector2) symbol.Properties.ArtboardSize);
			return artboard;
		}

		protected override ItemBase CreateItem(Symbol symbol, DeserializationConfig config)
		{
			var artboard = base.CreateItem(symbol, config);
			// A null config skips registration; otherwise the created artboard is recorded under
			// its serialized Name.
			config?.AddArtboard(Name, (Artboard) artboard);
			return artboard;
		}

		public override ISerializable Paste(Symbol symbol, ItemBase parentItem, int? index, DeserializationConfig config)
		{
			var result = base.Paste(symbol, parentItem, index, config);
			return result;
		}

		public void PasteChildren(Symbol symbol, ItemBase target, DeserializationConfig config)
		{
			PasteChildrenItems(symbol, target, config);
		}

		public override void RestoreItemsDependent(Symbol symbol, ItemBase item, DeserializationConfig config)
		{
			var artboard = (Artboard) item;
			// Transitions are restored before the base class restores its own dependents.
			artboard.Transitions.Deserialize(Transitions, config);
			base.RestoreItemsDependent(symbol, item, config);
		}

		/// <summary>
		/// This empty override does not call the base class, so the base handling for an item added
		/// to its parent does not run for artboards.
		/// </summary>
		protected override void OnItemAddedToParent(ItemBase item)
		{
		}
	}
}
