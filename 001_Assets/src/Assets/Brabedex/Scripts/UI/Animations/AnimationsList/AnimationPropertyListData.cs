/*
 * Holds the data for one row of the animation properties list. A row either links a source and
 * target workspace item through an artboard transition, or is a duration row made by the shorter
 * constructor. PropertyItem reads Label, PropertyDisplayName and IsFirstItem when it fills a row.
 * Refresh swaps in a new property transition and raises ChangeEvent. EasingBorder calls
 * ClosestTime on neighbouring rows to find snap targets.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using System;
using UnityEngine.Serialization;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
	[Serializable]
	public class AnimationPropertyListData
	{
		public readonly ItemBase SourceItem;
		public readonly ItemBase TargetItem;
		[SerializeField]
		public string PropertyName;
		public readonly AnimationType AnimationType;
		public readonly bool HasDuration;
		public readonly ArtboardTransition ArtboardTransition;
		public bool IsFirstItem;

		/// <summary>
		/// Used for rows with no property: PropertyName stays null, HasDuration is false and the
		/// row counts as the first of its group.
		/// </summary>
		public AnimationPropertyListData(ArtboardTransition artboardTransition, ItemBase sourceItem, ItemBase targetItem, AnimationType animationType)
		{
			SourceItem = sourceItem;
			TargetItem = targetItem;
			AnimationType = animationType;
			ArtboardTransition = artboardTransition;
			IsFirstItem = true;
		}

		/// <summary>
		/// Property rows always get AnimationType.Animate, whatever the transition is.
		/// </summary>
		public AnimationPropertyListData(ArtboardTransition artboardTransition, PropertyTransition protpertyTransition, ItemBase sourceItem, ItemBase targetItem, string propertyName, bool isFirstItem, bool hasDuration)
		{
			SourceItem = sourceItem;
			TargetItem = targetItem;
			PropertyName = propertyName;
			IsFirstItem = isFirstItem;
			HasDuration = hasDuration;
			ArtboardTransition = artboardTransition;
			ProtpertyTransition = protpertyTransition;
			AnimationType = AnimationType.Animate;
		}

		public event Action ChangeEvent;

		public string Label
		{
			get
			{
				if (AnimationType == AnimationType.DefaultDuration)
				{
					return global::Assets.Brabedex.Scripts.Texts.Messages.Animations.TransitionDuration;
				}

				// Uses the source item's name and falls back to the target item's name when there
				// is no source.
				return SourceItem?.ItemName ?? TargetItem.ItemName;
			}
		}

		/// <summary>
		/// A row counts as selected only when it has both items and at least one of them is
		/// selected.
		/// </summary>
		public bool IsSelected => SourceItem != null && TargetItem != null && (SourceItem.Selectable.IsSelected || TargetItem.Selectable.IsSelected);

		public PropertyTransition ProtpertyTransition { get; private set; }

		public string PropertyDisplayName => ItemUtil.GetPropertyLabel(PropertyName) ?? String.Empty;

		public void Refresh(PropertyTransition property)
		{
			ProtpertyTransition = property;
			DispatchChange();
		}

		public void DispatchChange()
		{
			ChangeEvent.Dispatch();
		}

		/// <summary>
		/// Gives the edge of the property's time span nearest to value. Rows without a duration
		/// always return StartTime. On a tie the end wins: with start 1, end 3 and value 2, both
		/// distances are 1, so 3 is returned.
		/// </summary>
		public float ClosestTime(float value)
		{
			if (!HasDuration)
			{
				return ProtpertyTransition.StartTime;
			}

			return (ProtpertyTransition.StartTime - value).Abs() < (ProtpertyTransition.EndTime - value).Abs() ? ProtpertyTransition.StartTime : ProtpertyTransition.EndTime;
		}
	}
}
