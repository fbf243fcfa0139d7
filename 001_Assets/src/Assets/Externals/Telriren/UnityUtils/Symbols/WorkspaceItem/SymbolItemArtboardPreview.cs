/*
 * The artboard preview that lives inside a SymbolItem. It passes user input from the symbol's
 * contents on to the owning item. External actions are mapped to the symbol's event transitions,
 * and press, release, click, double-click and long-press actions are dispatched again as the
 * item's own actions. Artboard tweens use the default transition out of the item's loaded
 * artboard, and the item's selection is updated silently when a transition starts. The items
 * processor is injected from outside through SetItemsProcessor.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Brabedex.Scripts.UI.Layers;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem
{
	public class SymbolItemArtboardPreview : ArtboardPreview
	{
		/// <summary>
		/// Only these action types, when raised inside the preview, are dispatched again on the
		/// SymbolItem.
		/// </summary>
		private static readonly List<ActionType> ActionsToForward = new List<ActionType>
		{
			ActionType.Press,
			ActionType.Release,
			ActionType.Click,
			ActionType.DoubleClick,
			ActionType.LongPress
		};

		private SymbolItem _item;
		private global::Brabedex.Scripts.Containers.IItemsProcessor _itemsProcessor;

		protected override void Awake()
		{
			// The owning item is found before base.Awake.
			_item = GetComponentInParent<SymbolItem>();
			base.Awake();
		}

		public void AddItemPreviewClicks()
		{
			gameObject.AddComponent<ItemPreviewClicks>();
		}

		/// <summary>
		/// Left empty, so the base class adds no click handling. AddItemPreviewClicks adds it only
		/// when a caller asks for it.
		/// </summary>
		protected override void AddPreviewClicks()
		{
		}

		protected override void OnAction(ItemActionBase itemAction)
		{
			base.OnAction(itemAction);
			if( itemAction is ExternalAction action )
			{
				// The external action is looked up among the symbol's event transitions, and the
				// match is dispatched on the item as a symbol-event ActionId.
				Brabedex.Scripts.Serialization.Items.SymbolEvent symbolEvent = _item.SymbolData.GetSymbol().Events.GetTransition(action);
				_item.DispatchAction(new ActionId(symbolEvent));
			}
		}

		public void TweenToArtboard(Artboard artboard)
		{
			CreateTweener();
			// The transition is chosen from the transitions of the item's loaded artboard, using
			// its default transition to the target.
			ArtboardTransition transition = _item.LoadedArtboard.Transitions.GetDefaultTransition( artboard );
			Tweener.Tween(transition);
		}

		protected override void OnTransitionStart(ArtboardTransition transition)
		{
			base.OnTransitionStart( transition );
			// The item is told which artboard is the target without marking it dirty, so the tween
			// is not interrupted by a reload.
			_item.SilentSelectArtboard(transition.Target);
		}

		public void SetItemsProcessor(global::Brabedex.Scripts.Containers.IItemsProcessor itemsProcessor)
		{
			_itemsProcessor = itemsProcessor;
		}

		public override global::Brabedex.Scripts.Containers.IItemsProcessor ItemProcessor => _itemsProcessor;

		public override void OnItemAction(ActionId actionId)
		{
			base.OnItemAction(actionId);
			// Actions without a type are never forwarded.
			if (actionId.Type != null && ActionsToForward.Contains(actionId.Type.Value))
			{
				_item.DispatchAction(actionId);
			}
		}
	}
}
