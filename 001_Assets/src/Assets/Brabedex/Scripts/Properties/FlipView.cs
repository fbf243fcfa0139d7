/*
 * Mirrors the selected non-text items along X or Y from two buttons. For each item it negates the
 * width or height and moves the position by an offset that depends on the anchor and is rotated
 * into the item's frame. It then hands every change to the workspace's PropertiesChanger in one
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;
using Workspace = Assets.Brabedex.Scripts.UI.Workspace;

// ReSharper disable once CheckNamespace
namespace Assets.Brabedex.Scripts.Properties
{
	public class FlipView : BehaviourBase
	{
		private Button _horizontalButton;
		private Button _verticalButton;

		private PropertiesView _properties;
		private Workspace Workspace
		{
			get { return _properties.Workspace; }
		}

		protected override void Awake()
		{
			base.Awake();
			_horizontalButton = this.GetComponentInChildren<Button>("HorizontalButton", true);
			_verticalButton = this.GetComponentInChildren<Button>("VerticalButton", true);
			_properties = GetComponentInParent<PropertiesView>();

			_horizontalButton.onClick.AddListener(OnHorizontalClick);
			_verticalButton.onClick.AddListener(OnVerticalClick);
		}

		protected override void Start()
		{
			base.Start();
		}

		private void OnSelectionChange()
		{
			// The buttons are interactive when at least one selected item is not text.
			bool interactable = Workspace.Selection.SelectedItems.Any(s => s.Item.ItemType != ItemType.Text);
			_horizontalButton.interactable = interactable;
			_verticalButton.interactable = interactable;
		}

		private void OnVerticalClick()
		{
			Flip(Axis.Y);
		}

		private void OnHorizontalClick()
		{
			Flip(Axis.X);
		}

		private void Flip(Axis axis)
		{
			var holders = new List<ItemPropertiesHolder>();
			// Text items are filtered out. The cast assumes every remaining item is an Item.
			foreach (Item item in _properties.Items.Where(i => i.ItemType != ItemType.Text).Cast<Item>().ToList())
			{
				var position = new Vector2(item.X, item.Y);

				CommandPropertyValue sizeProperty;
				var deltaPosition = Vector2.zero;
				if (axis == Axis.X)
				{
					sizeProperty = new CommandPropertyValue(ItemProperty.Width, item.Width, -item.Width);
					// The offset is (1 − 2·anchor)·size. With width 100, anchor 0 gives +100,
					// anchor 0.5 gives 0 and anchor 1 gives −100.
					deltaPosition.x += (1f - 2 * item.Anchor.X) * item.Width;
				}
				else if (axis == Axis.Y)
				{
					sizeProperty = new CommandPropertyValue(ItemProperty.Height, item.Height, -item.Height);
					deltaPosition.y += (1f - 2 * item.Anchor.Y) * item.Height;
				}
				else
				{
					// Only X and Y can be flipped.
					throw new Exception("Unknown axis to flip");
				}
				// The offset is computed in the item's unrotated frame. Rotating it by the item's
				// rotation, converted from degrees to radians, turns it into a position change.
				deltaPosition = deltaPosition.Rotate(item.Rotation.DegreesToRadians());

				Vector2 newPosition = position + deltaPosition;
				// For each item the size and the X and Y positions are stored with old and new
				// values.
				ItemPropertiesHolder holder = new ItemPropertiesHolder(item, new[]
				{
					sizeProperty,
					new CommandPropertyValue(ItemProperty.X, item.X, newPosition.x),
					new CommandPropertyValue(ItemProperty.Y, item.Y, newPosition.y),
				});
				holders.Add(holder);
			}
			// All items are changed in a single call.
			_properties.Workspace.PropertiesChanger.ChangeProperties(holders.ToArray(), true);
		}
	}
}
