/*
 * The serialized form of a SymbolItem. It stores the symbol by name and resolves it later to
 * SymbolData through the workspace's symbol list. When restoring, an item is created either
 * through the deserialization config or through SymbolItem.Instantiate, and is then bound to this
 * data. The selected artboard is restored afterwards from a stored index. Children are not written
 * out, because the item's contents come from the symbol.
 */
using System;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using FullSerializer;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.WorkspaceParts;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem
{
	[Serializable]
	[JsonTypeName("SymbolItem")]
	public class SymbolItemData : RectangleData
	{
		/// <summary>
		/// Only the name is persisted. Data and Item are ignored by the serializer and are rebuilt
		/// when loading.
		/// </summary>
		public string SymbolName;

		[fsIgnore]
		public SymbolData Data { get; private set; }

		[fsIgnore]
		public SymbolItem Item { get; private set; }
		public int ArtboardIndex;

		/// <summary>
		/// Registers itself on the item, but leaves Item unset: only BindToItem sets both
		/// directions.
		/// </summary>
		public SymbolItemData(SymbolItem item, ISerializationConfig config = null) : base(item, config)
		{
			Data = item.SymbolData;
			SymbolName = Data.Name;
			item.SetItemData(this);
		}

		public SymbolItemData() {}

		public override ItemType ItemType => ItemType.Symbol;

		/// <summary>
		/// Invalid when no symbol with the stored name exists in the workspace.
		/// </summary>
		public override bool IsValid(WorkspaceBase workspace)
		{
			EnsureDataLoaded(workspace);

			return Data != null;
		}

		protected override void OnItemAddedToParent(ItemBase item)
		{
			base.OnItemAddedToParent(item);
		}

		protected override void RestorePropertiesValues(ItemBase target, DeserializationConfig config)
		{
			base.RestorePropertiesValues(target, config);
		}

		public override void RestoreItemsDependent(Symbol symbol, ItemBase item, DeserializationConfig config)
		{
			base.RestoreItemsDependent(symbol, item, config);
			SymbolItem symbolItem = (SymbolItem)item;
			// The stored index is clamped to the symbol's artboard range, so 5 with 3 artboards
			// selects index 2. A negative index leaves the selection as it is. With no stored
			// value, the item re-ties its current reference to itself instead.
			object selectedArt = PropertyValues.TryGetValue(ItemProperty.SelectedArtboard.ToString());

			if (selectedArt != null)
			{
				int index = Convert.ToInt32(selectedArt);
				if ( index >= 0 )
				{
					var artboard = symbolItem.SymbolData.GetSymbol().GetArtboard(MathExtensions.Clamp(index, 0, symbolItem.SymbolData.ArtboardsCount - 1));
					symbolItem.SelectedArtboardReference = new global::Brabedex.Scripts.Serialization.Items.ArtboardReference(artboard);
				}
			}
			else
			{
				symbolItem.RestoreSelectedArtboard();
			}
		}

		/// <summary>
		/// Throws on null. The new data is pushed to the item only when one is bound.
		/// </summary>
		public void ReplaceData(SymbolData data)
		{
			if (data == null)
				throw new Exception("SymbolData can't be null");
			Data = data;
			if( Item != null )
				Item.SetSymbolData(Data);
		}

		/// <summary>
		/// The config's factory is tried first and then given the symbol data. With a null config,
		/// or when the factory returns null, the item is built with SymbolItem.Instantiate. Either
		/// way the item is bound to this data.
		/// </summary>
		protected override ItemBase CreateItem(Symbol symbol, DeserializationConfig config)
		{
			EnsureDataLoaded(symbol.Workspace);
			SymbolItem newItem = (SymbolItem)((ItemBase)config?.CreateItem(symbol, this));
			if ( newItem != null )
			{
				newItem.SetSymbolData(Data);
			}
			else
				newItem = (SymbolItem)CreateItem(symbol);
			BindToItem(newItem);
			return newItem;
		}

		/// <summary>
		/// Resolves the symbol once. If no symbol with that name is found, Data stays null and the
		/// lookup is retried on the next call.
		/// </summary>
		private void EnsureDataLoaded(WorkspaceBase workspace)
		{
			if( Data == null )
				Data = workspace.Symbols.FindByName( SymbolName );
		}

		/// <summary>
		/// An existing item is reused only if it is a SymbolItem showing the same SymbolData
		/// instance.
		/// </summary>
		public override bool ItemMatches(Symbol symbol, ItemBase existing)
		{
			EnsureDataLoaded(symbol.Workspace);
			return base.ItemMatches(symbol, existing) && existing is SymbolItem symbolItem && symbolItem.SymbolData == Data;
		}

		protected override ItemBase CreateItem(Symbol symbol)
		{
			return SymbolItem.Instantiate(symbol.Workspace, Data);
		}

		/// <summary>
		/// Empty on purpose: the symbol's children are not serialized with the item.
		/// </summary>
		protected override void SerializeChildren(ItemBase item, ISerializationConfig config)
		{}

		public void BindToItem(SymbolItem symbolItem)
		{
			Item = symbolItem;
			symbolItem.SetItemData(this);
		}

		public void Destroy()
		{
			Item?.Destroy();
		}
	}
}
