/*
 * A workspace item that shows one artboard of a symbol through a child SymbolItemArtboardPreview.
 * It scales that preview so the symbol's artboard size fills the item's size. The symbol comes
 * from SymbolData, and SelectedArtboardReference picks the artboard, falling back to the symbol's
 * default. Artboard loading is usually deferred: changes set a reload flag, and LateUpdate calls
 * TryReloadArtboard, which runs ForceLoadArtboard once. An optional ISymbolContainer is told about
 * symbol and loaded-artboard changes and can stop the preview from refreshing. SymbolItemData
 * serializes the item and restores it.
 */
using System;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.ActionsParts.View;
using Brabedex.Scripts.UI.Layers;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Scripts.WorkspaceItems.Comparers;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Events.Listeners;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem
{
	[ResourcesPath("Prefabs/WorkspaceItems/SymbolItem", false)]
	public class SymbolItem : Item, IRectTransformDimensionChange, global::Brabedex.Scripts.Effects.Masking.IMaskItem
	{
		#region Fields

		private static readonly EditorType[] EditorTypes = 
		{
			EditorType.Symbol,
			EditorType.Item
		};

		private const float BoundsExtension = 0.01f;

		private const string DefaultName = "Symbol";

		/// <summary>
		/// Set by SetSymbolData and SetArtboardDirty, and used in TryReloadArtboard. Several
		/// changes within one frame therefore lead to a single preview refresh in LateUpdate.
		/// </summary>
		private readonly Flag _shouldReloadArtboard = new Flag(false);
		/// <summary>
		/// Starts on and is re-armed by SetFresh. ReloadIfFresh applies an incoming artboard
		/// reference only while it is on, and ForceLoadArtboard uses it up.
		/// </summary>
		private readonly Flag _isFresh = new Flag(true);

		private global::Brabedex.Scripts.Serialization.Items.ArtboardReference _selectedArtboardReference;

		[SerializeField]
		private Color _highlitedColor;

		[SerializeField]
		private Color _normalColor;

		private global::Brabedex.Scripts.Containers.Edit.ISymbolContainer _container;
		private SymbolItemMask _mask;

		#endregion

		#region Construction

		/// <summary>
		/// The workspace is set on the item and on its internal preview before Initialize runs, so
		/// the data setup happens with the workspace already in place.
		/// </summary>
		public static SymbolItem Instantiate(global::Brabedex.Scripts.WorkspaceParts.WorkspaceBase workspace, SymbolData data)
		{
			SymbolItem item = ResourcesSingleton<SymbolItem>.Instantiate();
			item.IsVisible = true;
			item.Workspace = workspace;
			item.InternalArtboard.SetWorkspace(workspace);
			return item.Initialize(data);
		}

		/// <summary>
		/// Resizing to the symbol's artboard size gives UpdateChildrenScale a ratio of 1.
		/// SymbolSize is still zero at that point, so the artboard size is used as the divisor.
		/// </summary>
		private SymbolItem Initialize(SymbolData data)
		{
			SetSymbolData( data );
			SetNode(new SymbolNode());
			Resize( (Vector2)SymbolData.Properties.ArtboardSize );
			return this;
		}

		public void SetItemData(SymbolItemData data)
		{
			ItemData = data;
		}

		/// <summary>
		/// Passing the same SymbolData reference again does nothing. Otherwise the artboard is
		/// cleared from the selected reference, so ArtboardToLoad can fall back to the new symbol's
		/// default, and the reload happens on the next LateUpdate.
		/// </summary>
		public void SetSymbolData(SymbolData symbolData)
		{
			if (symbolData == SymbolData)
				return;
			
			_shouldReloadArtboard.SetOn();
			_selectedArtboardReference.SetArtboard( null );

			var oldData = SymbolData;
			SymbolData = symbolData;
			_container?.OnSymbolChange(oldData, SymbolData);

			DispatchPropertyChange(ItemProperty.SymbolName);
		}

		public void ProcessSymbolChanges()
		{
			SetArtboardDirty();
			CheckSymbolDimensionChanges();
			DispatchPropertyChange(ItemProperty.SelectedArtboardReference);
		}

		/// <summary>
		/// Compares the symbol's current children offset and artboard size with the values saved on
		/// the item, within 0.0001. The offset change is scaled by the item's Scale: an offset
		/// growth of (10,0) at scale (2,1) gives a delta of (20,0). The item is then moved back by
		/// that delta, rotated by the item's rotation, so the content stays where it was on screen.
		/// </summary>
		public void CheckSymbolDimensionChanges()
		{
			Vector2 symbolChildrenOffset = SymbolData.GetSymbol().ChildrenOffset;
			Vector2 delta = ((symbolChildrenOffset - SymbolChildrenOffset).Multiply(Scale));
			
			if (!delta.FuzzyEqualsZero(0.0001f) ||
			    !((Vector2)SymbolSize).
				    FuzzyEquals(SymbolData.Properties.ArtboardSize, 0.0001f))
			{
				SetArtboardDirty();

				LocalPosition -= delta.Rotate(Rotation.DegreesToRadians());
				SymbolChildrenOffset = symbolChildrenOffset;

				// Clearing LoadedArtboard makes the next LoadArtboard or EnsureChildrenLoaded call
				// treat the artboard as new.
				LoadedArtboard = null;
				// Scale is saved before Resize and written back after it, so the resize does not
				// change the children's scale.
				Vector2 scale = Scale;
				Resize(((Vector2)SymbolData.Properties.ArtboardSize).
					Multiply(scale));
				Scale = scale;
				// Stores the new size and offset, so a repeat call finds no difference and does
				// nothing.
				RefreshSizeAndOffset();
			}
		}

		#endregion

		#region Properties

		public SymbolData SymbolData { get; private set; }

		public Symbol Symbol => SymbolData.GetSymbol();

		public SymbolItemData ItemData { get; private set; }

		[ItemProperty(
			false,
			null,
			true,
			true,
			tweenerType: PropertyTweenerType.Default,
			threadSafe: true,
			bindingType: Brabedex.Scripts.Bindings.Data.BindingType.NoBinding
		)]
		public string SymbolName
		{
			get { return SymbolData.Name; }
			set
			{

			}
		}

		/// <summary>
		/// Write-only: it turns an index into a new ArtboardReference. An index that fails the
		/// IsBetween check against 0..ArtboardsCount-1 is ignored, so with 3 artboards only 0 to 2
		/// are accepted.
		/// </summary>
		public int SelectedArtboard
		{
			set
			{
				if( !MathExtensions.IsBetween(value, 0f, SymbolData.ArtboardsCount - 1) )
					return;

				Artboard artboard = SymbolData.GetSymbol().GetArtboard(value);
				SelectedArtboardReference = new global::Brabedex.Scripts.Serialization.Items.ArtboardReference(artboard);
			}
		}

		[ItemProperty( 
			true,
			typeof(SymbolArtboardComparer),
			true,
			true,
			tweenerType: PropertyTweenerType.SelectedArtboard,
			threadSafe: false,
			bindingType: Brabedex.Scripts.Bindings.Data.BindingType.SelectedArtboard
		)]
		public global::Brabedex.Scripts.Serialization.Items.ArtboardReference SelectedArtboardReference
		{
			get { return _selectedArtboardReference; }
			set
			{
				// On change, the reference is tied to this item through Restore. LoadArtboard only
				// marks the artboard dirty, and the preview itself refreshes on the next
				// LateUpdate.
				if (_selectedArtboardReference != value)
				{
					_selectedArtboardReference = value;
					_selectedArtboardReference.Restore(this);
					LoadArtboard(ArtboardToLoad);

					DispatchPropertyChange(ItemProperty.SelectedArtboardReference);

				}
			}
		}

		/// <summary>
		/// When the selected reference is not alive, the symbol's default artboard is used.
		/// </summary>
		private Artboard ArtboardToLoad => SelectedArtboardReference.IsAlive
			? SelectedArtboardReference.Artboard
			: SymbolData.GetSymbol().DefaultArtboard;

		[ItemProperty(
			true,
			null,
			true,
			true,
			tweenerType: PropertyTweenerType.Default, 
			threadSafe: true,
			bindingType: Brabedex.Scripts.Bindings.Data.BindingType.Interpolated
		)]
		public override float Width
		{
			get { return base.Width; }
			set
			{
				base.Width = value;
				UpdateChildrenScale();
			}
		}

		[ItemProperty(
			true,
			null,
			true,
			true,
			tweenerType: PropertyTweenerType.Default, 
			threadSafe: true,
			bindingType: Brabedex.Scripts.Bindings.Data.BindingType.Interpolated
		)]
		public override float Height
		{
			get { return base.Height; }
			set
			{
				base.Height = value;
				UpdateChildrenScale();
			}
		}

		/// <summary>
		/// Every assignment, including null, is passed on to the container when one is set.
		/// </summary>
		public Artboard LoadedArtboard
		{
			get { return _loadedArtboard; }
			private set
			{
				_loadedArtboard = value;
				_container?.OnLoadArtboard(value);
			}
		}
		public override EditorType[] Editors => EditorTypes;

		public override Graphic MaskImage => Image;

		public SymbolItemArtboardPreview InternalArtboard { get; private set; }

		public override bool IsPersistent => true;

		public override Type ContextMenuType => typeof(global::Brabedex.Scripts.UI.ContextMenu.SymbolItemContextMenu);

		public override ItemType ItemType => ItemType.Symbol;

		[ItemProperty(
			true,
			null,
			true,
			true,
			tweenerType: PropertyTweenerType.Default,
			threadSafe: true,
			bindingType: Brabedex.Scripts.Bindings.Data.BindingType.Interpolated
		)]
		public override SerializableColor Color
		{
			get;
			set;
		}

		[ItemProperty(
			false,
			null,
			false,
			true,
			tweenerType: PropertyTweenerType.Default, 
			threadSafe: true,
			bindingType: Brabedex.Scripts.Bindings.Data.BindingType.NoBinding
		)]
		public SerializableVector2 SymbolChildrenOffset { get; set; }

		[ItemProperty(
			false,
			null,
			false,
			true,
			tweenerType: PropertyTweenerType.Default,
			threadSafe: true,
			bindingType: Brabedex.Scripts.Bindings.Data.BindingType.NoBinding
		)]
		public SerializableVector2 SymbolSize { get; set; }

		#endregion

		#region Action bindings

		private Artboard _loadedArtboard;

		protected override string DefaultItemName => SymbolData?.Name ?? DefaultName;

		public override float ChildrenOffsetX
		{
			get;
			set;
		}

		public override float ChildrenOffsetY
		{
			get;
			set;
		}

		public override bool IsChildrenInteractable => false;

		public override bool IsScrollEnabled => false;

		public Transform ScaledTransform => InternalArtboard.transform;

		public SymbolItemTransitions Transitions { get; private set; }

		public override RectTransform Content => RectTransform;

		#endregion

		#region Unity

		/// <summary>
		/// Transitions and InternalArtboard are assigned before base.Awake, so they already exist
		/// while it runs. The ArtboardChangeEvent subscription keeps LoadedArtboard in step with
		/// what the preview shows.
		/// </summary>
		protected override void Awake()
		{
			Transitions = new SymbolItemTransitions(this);
			InternalArtboard = GetComponentInChildren<SymbolItemArtboardPreview>(true);
			base.Awake();
			InternalArtboard.ArtboardChangeEvent += OnArtboardChange;
			_mask = gameObject.ForceComponent<SymbolItemMask>();

			RaycastContent = Image;
		}

		private bool _isMaskEnabled = true;

		#endregion

		#region Overrides

		/// <summary>
		/// The preview's own scale is always stored as absolute values, and the sign comes from the
		/// item's own localScale when read. Setting (-2,1) stores (2,1) on the preview. With the
		/// item mirrored on x, reading gives (-2,1).
		/// </summary>
		public Vector2 Scale
		{
			get { return ScaledTransform.localScale.Multiply(RectTransform.localScale.Signs()); }
			set { ScaledTransform.localScale = VectorTools.Abs(ScaledTransform.localScale.ChangeXY(value)); }
		}

		public override bool CanBeParent(ItemBase item)
		{
			return false;
		}

		private void OnArtboardChange(Artboard artboard)
		{
			LoadedArtboard = artboard;
		}

		public override float TransitionThumbOffset => TransitionsConfig.Instance.SymbolOffset;

		#endregion

		#region IMaskItem

		class SymbolItemMask : global::Brabedex.Scripts.Effects.Masking.ItemMask<SymbolItem>
		{
			public override void RefreshMask()
			{
				base.RefreshMask();
			}
		}

		/// <summary>
		/// The mask component is toggled and refreshed only when the value actually changes.
		/// </summary>
		public bool IsMaskEnabled
		{
			get { return _isMaskEnabled; }
			set
			{
				if (_isMaskEnabled != value)
				{
					_isMaskEnabled = value;
					_mask.enabled = value;
					_mask.RefreshMask();
				}
			}
		}

		public bool IsNonRectMask => false;
		#endregion
		public void SetContainer(global::Brabedex.Scripts.Containers.Edit.ISymbolContainer container)
		{
			_container = container;
		}
		#region Changing artboards

		/// <summary>
		/// Does nothing if the target is already loaded. A null target skips the tween but still
		/// clears the selection and dispatches the change.
		/// </summary>
		public void TweenArtboard(Artboard targetArtboard)
		{
			if (LoadedArtboard != targetArtboard)
			{
				if (targetArtboard != null)
					InternalArtboard.TweenToArtboard(targetArtboard);
				SilentSelectArtboard(targetArtboard);
				DispatchPropertyChange(ItemProperty.SelectedArtboardReference);
			}
		}

		/// <summary>
		/// Updates the reference and LoadedArtboard without marking the artboard dirty or
		/// dispatching a property change. The preview calls this when a transition starts.
		/// </summary>
		public void SilentSelectArtboard(Artboard targetArtboard)
		{
			_selectedArtboardReference.SetArtboard(targetArtboard);
			LoadedArtboard = targetArtboard;
		}

		#endregion

		#region Artboard loading

		public void LateUpdate()
		{
			TryReloadArtboard();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		/// <summary>
		/// While the object is inactive the reload flag stays set, so the deferred reload runs in
		/// the first LateUpdate after the object becomes active again.
		/// </summary>
		public void TryReloadArtboard()
		{
			if (!gameObject.activeInHierarchy)
				return;

			if( _shouldReloadArtboard.Use() )
				ForceLoadArtboard(ArtboardToLoad);
		}

		public override void OnDrop()
		{
			base.OnDrop();

			EnsureChildrenLoaded();
		}

		/// <summary>
		/// Order matters: the artboard is loaded first, then properties are restored and the scale
		/// is recomputed from the restored size. Last, the restored SymbolChildrenOffset and
		/// SymbolSize are compared with the symbol's current values.
		/// </summary>
		public override void OnPropertiesRestored()
		{
			EnsureChildrenLoaded();
			base.OnPropertiesRestored();
			UpdateChildrenScale();
			CheckSymbolDimensionChanges();
		}

		public void EnsureChildrenLoaded()
		{
			if (LoadedArtboard == null)
				LoadArtboard(ArtboardToLoad);
		}

		/// <summary>
		/// Only records the artboard and marks it dirty, and the real refresh waits for LateUpdate.
		/// LoadSelectedArtboard and ForceLoadArtboard refresh right away.
		/// </summary>
		private void LoadArtboard(Artboard artboard)
		{
			if (LoadedArtboard == artboard)
				return;

			LoadedArtboard = artboard;
			SetArtboardDirty();
		}

		public void LoadSelectedArtboard()
		{
			if (ArtboardToLoad != LoadedArtboard)
				ForceLoadArtboard( ArtboardToLoad );
		}

		/// <summary>
		/// Uses up both flags, so the fresh state ends and a pending deferred reload does not
		/// refresh a second time. With no container, the preview always refreshes. Transitions are
		/// cleared and the size and offset are stored before the artboard is rebuilt.
		/// </summary>
		public void ForceLoadArtboard(Artboard artboard)
		{
			_isFresh.Use();
			_shouldReloadArtboard.Use();
			LoadedArtboard = artboard;
			
			if (_container?.ShouldLoadArtboard ?? true)
			{
				InternalArtboard.ClearTransitions();
				RefreshSizeAndOffset();
				InternalArtboard.Refresh(artboard, Workspace.SerializationConfig);
			}
		}

		private void RefreshSizeAndOffset()
		{
			SymbolSize = SymbolData.Properties.ArtboardSize;
			SymbolChildrenOffset = SymbolData.GetSymbol().ChildrenOffset;
		}

		#endregion

		#region Active and Scale

		public override void SetEnabled(bool value)
		{
			if (Selectable != null)
				Selectable.IsEnabled = value;
		}

		public override void OnResize()
		{
			base.OnResize();
			UpdateChildrenScale();
		}

		protected override void AdjustChildrenScale()
		{
		}

		/// <summary>
		/// A zero SymbolSize means it has not been stored yet, so the symbol's artboard size is
		/// used instead. For example, an item of 200x100 with a 100x50 artboard gets a scale of
		/// (2,2).
		/// </summary>
		private void UpdateChildrenScale()
		{
			SerializableVector2 artboardSize = SymbolSize != Vector2.zero
				? SymbolSize
				: SymbolData.Properties.ArtboardSize;
			
			Scale = SignedSize.Divide( artboardSize );
		}

		#endregion

		#region Serialization

		/// <summary>
		/// The SymbolItemData constructor also registers itself as this item's ItemData.
		/// </summary>
		protected override Brabedex.Scripts.Serialization.ISerializedItemData DoSerialize(
			global::Brabedex.Scripts.Serialization.ISerializationConfig config = null)
		{
			return new SymbolItemData(this, config);
		}
		#endregion

		#region ItemOffsets

		public void OnRectTransformDimensionChange()
		{
		}

		protected override void OnAddOffspring(ItemBase item)
		{
		}

		protected override void OnRemoveOffspring(ItemBase item)
		{
		}

		#endregion

		/// <summary>
		/// Only the first call after SetFresh applies the reference, and later calls are ignored
		/// until SetFresh runs again.
		/// </summary>
		public void ReloadIfFresh(global::Brabedex.Scripts.Serialization.Items.ArtboardReference artboard)
		{
			if( _isFresh.Use() )
			{
				SelectedArtboardReference = artboard;
			}
		}

		public void SetFresh()
		{
			_isFresh.SetOn();
			if (SymbolData.IsLoaded)
				SetDefaultArtboard();
		}

		public void SetDefaultArtboard()
		{
			SelectedArtboard = SymbolData.DefaultArtboardIndex;
		}

		public void SetArtboardDirty()
		{
			_shouldReloadArtboard.SetOn();
		}

		/// <summary>
		/// Actions tied to a symbol event count as enabled only when that event is not empty, and
		/// all other actions follow the base rule.
		/// </summary>
		public override bool IsTransitionEnabled(ActionId actionId)
		{
			if (actionId.SymbolEvent != null)
				return !actionId.SymbolEvent.IsEmpty;
			return base.IsTransitionEnabled(actionId);
		}

		public override void Destroy()
		{
			base.Destroy();
		}

		protected override void DoDestroy()
		{
			// Transitions are destroyed after the base destroy.
			base.DoDestroy();
			Transitions.Destroy();
		}

		public override void OnChildrenRestored()
		{
			base.OnChildrenRestored();
		}

		public void RestoreSelectedArtboard()
		{
			_selectedArtboardReference.Restore(this);
		}

		public void UnloadArtboard()
		{
			InternalArtboard.Unload();
		}
	}
}
