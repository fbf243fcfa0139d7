/*
 * Drives the rectangle section of the properties panel: a bind button that is enabled only for a
 * single selected item whose horizontal or vertical movement is not static, plus two sizing
 * buttons that act on every matching selected rectangle. Awake looks up the child controls by name
 * and wires their listeners. Start subscribes to selection changes, and OnEnable refreshes the
 * sizing buttons whenever the panel is shown. Each sizing action builds one ItemPropertiesHolder
 * per affected item, passes them all in a single ChangeProperties call, then disables its own
 * button until the next refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Movement;
using Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
	public class RectanglePropertiesView : EditorView
	{
		private Button _bindButton;
		private DragPropertyView _horizontal;
		private DragPropertyView _vertical;
		private Button _adjustSizeButton;
		private Button _fitToContentButton;

		protected override void Awake()
		{
			base.Awake();
			_bindButton = GetComponentInChildren<Button>("BindButton");
			_bindButton.onClick.AddListener(OnBindClick);
			_horizontal = GetComponentInChildren<DragPropertyView>("DragHorizontalProperty");
			_vertical = GetComponentInChildren<DragPropertyView>("DragVerticalProperty");
			// Moving either drag control can switch an axis between static and dynamic, so the
			// bind button is re-evaluated on every change.
			_horizontal.ChangeEvent += d => RefreshBindButton();
			_vertical.ChangeEvent += d => RefreshBindButton();
			_adjustSizeButton = GetComponentInChildren<Button>("AdjustSizeButton");
			_adjustSizeButton.onClick.AddListener(OnAdjustSizeClick);
			_fitToContentButton = GetComponentInChildren<Button>("FitToContentButton");
			_fitToContentButton.onClick.AddListener(OnFitToContentClick);
		}

		protected override void Start()
		{
			base.Start();
			PropertiesView.Workspace.Selection.SelectionChangeEvent += OnSelectionChange;
		}

		/// <summary>
		/// Returns the selected Item only when exactly one selectable is selected and it wraps an
		/// Item; with zero or several selections it is null.
		/// </summary>
		private Item Item
		{
			get
			{
				var items = PropertiesView.Workspace.Selection.SelectedItems;
				return items.Count == 1 && items.First().Item is Item
					? (Item) items.First().Item
					: null;
			}
		}

		public override void RefreshAll()
		{
			base.RefreshAll();
			RefreshBindButton();
		}

		private void OnBindClick()
		{
			PropertiesView.Workspace.Bindings.RunEnterBindingsCommand(Item);
		}

		private bool IsDynamic(ItemProperty property)
		{
			// Reads the movement property by its enum name and casts the stored value to
			// MovementType, so callers must ensure Item is not null first.
			return (MovementType)Item.GetPropertyValue(property.ToString()) != MovementType.Static;
		}

		private void RefreshBindButton()
		{
			// The && short-circuit keeps IsDynamic from running when Item is null.
			_bindButton.interactable = Item != null && (IsDynamic(ItemProperty.Horizontal) || IsDynamic(ItemProperty.Vertical));
		}

		private void OnSelectionChange()
		{
			// An inactive panel skips the refresh, and OnEnable catches up when the panel is shown
			// again.
			if (gameObject.activeInHierarchy)
				RefreshAdjustButtonsEnabled();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			RefreshAdjustButtonsEnabled();
		}

		private void RefreshAdjustButtonsEnabled()
		{
			if (PropertiesView.Workspace != null)
			{
				var anyNotNativeSize = PropertiesView.Workspace.Selection.SelectedItems.Any(NotNativeRectangle);
				_adjustSizeButton.interactable = anyNotNativeSize;
				var anyRectangles = PropertiesView.Workspace.Selection.SelectedItems.Any(RectangleWithChildren);
				_fitToContentButton.interactable = anyRectangles;
			}
		}

		private void OnAdjustSizeClick()
		{
			var propertiesInfos = new List<ItemPropertiesHolderBase>();
			foreach (var item in PropertiesView.Workspace.Selection.SelectedItems.Where(NotNativeRectangle).Select(s => (Rectangle)s.Item).ToList())
			{
				var size = item.Media.Size;
				// Native size keeps the sign of the current dimension, so a flipped rectangle
				// stays flipped: a width of -30 with a media width of 100 becomes -100.
				var propertyValues = new ItemPropertiesHolder(item,
					new CommandPropertyValue(ItemProperty.Width, item.Width, size.x * item.Width.SignNoZero()),
					new CommandPropertyValue(ItemProperty.Height, item.Height, size.y * item.Height.SignNoZero()));
				propertiesInfos.Add(propertyValues);
			}
			// The whole selection goes through one ChangeProperties call rather than one call per
			// item.
			PropertiesView.Workspace.PropertiesChanger.ChangeProperties(propertiesInfos.ToArray(), true);
			_adjustSizeButton.interactable = false;
		}

		private void OnFitToContentClick()
		{
			var propertiesInfos = new List<ItemPropertiesHolderBase>();
			foreach (var item in PropertiesView.Workspace.Selection.SelectedItems.Where(RectangleWithChildren).Select(s => (Rectangle)s.Item).ToList())
			{
				var prevBound = item.GetChildrenBoundsIn(item.transform, false); // bounds without changing transform params
				var p = new Vector2(prevBound.x, prevBound.y + prevBound.height); // selected position at top left item corner
				var pFinal = p.Rotate(item.Rotation.DegreesToRadians()); // selected position transformation regarding item rotation
				// The rectangle takes the children's bound size, and its position moves by the
				// rotated corner offset; with no rotation and a corner at (10, 50), X grows by 10
				// and Y by 50.
				var propertyValues = new ItemPropertiesHolder(item,
					new CommandPropertyValue(ItemProperty.Width, item.Width, prevBound.width),
					new CommandPropertyValue(ItemProperty.Height, item.Height, prevBound.height),
					new CommandPropertyValue(ItemProperty.X, item.X, item.X + pFinal.x),
					new CommandPropertyValue(ItemProperty.Y, item.Y, item.Y + pFinal.y));
				propertiesInfos.Add(propertyValues);
				foreach (var child in item.EnumerateChildren())
				{
					// Children are shifted back by the unrotated offset p, in the rectangle's own
					// frame, opposite to the parent's move.
					var propertyValuesChild = new ItemPropertiesHolder(child,
						new CommandPropertyValue(ItemProperty.X, child.X, child.X - p.x),
						new CommandPropertyValue(ItemProperty.Y, child.Y, child.Y - p.y));
					propertiesInfos.Add(propertyValuesChild);
				}
			}
			PropertiesView.Workspace.PropertiesChanger.ChangeProperties(propertiesInfos.ToArray(), true);
			_fitToContentButton.interactable = false;
		}

		/// <summary>
		/// Matches selectables whose item is a Rectangle not already at its media's native size.
		/// </summary>
		private static readonly Func<ISelectable, bool> NotNativeRectangle =
			s => s.Item as Rectangle != null && !((Rectangle)s.Item).IsNativeSize;

		/// <summary>
		/// Matches rectangles with at least one child, the only ones that fit-to-content resizes.
		/// </summary>
		private static readonly Func<ISelectable, bool> RectangleWithChildren =
			s => s.Item as Rectangle != null && s.Item.ChildrenCount > 0;
	}
}
