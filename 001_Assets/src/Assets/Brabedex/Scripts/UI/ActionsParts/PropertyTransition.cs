/*
 * Describes how one named property of one named item animates, with absolute start and end times
 * and an easing, and checks whether that property's value really differs between a source item and
 * its counterpart. Duration is derived from the two times. Copies, clones and equality all work on
 * the same fields.
 */
using System;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Tweens;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Data;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
	public class PropertyTransition : ICloneable<PropertyTransition>
	{
		public readonly string PropertyName;
		public readonly string ItemName;

		public float StartTime;
		public float EndTime;
		public EasingData EasingData = Easings.Default;

		/// <summary>
		/// Built by the two-name constructor, so it has StartTime 0, EndTime
		/// TransitionConstants.DefaultTime and the field-initialised easing. IsDefaultParameters
		/// measures against it.
		/// </summary>
		public static readonly PropertyTransition DefaultTransition = new PropertyTransition(null, null);

		public PropertyTransition(string propertyName, string itemName)
		{
			PropertyName = propertyName;
			ItemName = itemName;
			StartTime = 0;
			EndTime = TransitionConstants.DefaultTime;
		}

		public PropertyTransition(string propertyName, string itemName, float startTime, float endTime,
			EasingData data)
		{
			PropertyName = propertyName;
			ItemName = itemName;
			StartTime = startTime;
			EndTime = endTime;
			EasingData = data;
		}

		/// <summary>
		/// Leaves both names null and both times at 0, while EasingData still gets its field
		/// initialiser.
		/// </summary>
		public PropertyTransition()
		{
		}

		public bool IsDefaultParameters
		{
			get
			{
				// The times count as equal within 0.0001, so a slightly drifted EndTime still
				// counts as default, but the easing must match exactly.
				return (StartTime.FuzzyEquals(DefaultTransition.StartTime, 0.0001f)) &&
				       (EndTime.FuzzyEquals(DefaultTransition.EndTime, 0.0001f)) &&
				       (EasingData.Equals(DefaultTransition.EasingData));
			}
		}

		public float Duration
		{
			get { return EndTime - StartTime; }
			// Moves only EndTime: with StartTime 0.2, setting Duration to 0.5 gives EndTime 0.7.
			set { EndTime = StartTime + value; }
		}


		public bool IsValueDifferent(ItemBase source, Artboard targetArtboard)
		{
			return IsValueDifferent(source, targetArtboard.GetCorrespondingItem(source));
		}

		public bool IsValueDifferent(ItemBase source, ItemBase target)
		{
			// A transition with no item name, such as DefaultTransition, or a source with no
			// counterpart never reports a change.
			if (target == null || ItemName == null)
			{
				return false;
			}

			return !source.Properties[PropertyName].IsEqual(source, target);
		}

		/// <summary>
		/// The names are readonly, so only the timing and easing are taken over.
		/// </summary>
		public void CopyValuesFrom(PropertyTransition value)
		{
			StartTime = value.StartTime;
			EndTime = value.EndTime;
			EasingData = value.EasingData;
		}

		/// <summary>
		/// The parameters come item first, the reverse of the constructor's order, and are swapped
		/// back here.
		/// </summary>
		public PropertyTransition Clone(string itemName, string propertyName)
		{
			return new PropertyTransition(propertyName, itemName, StartTime, EndTime, EasingData);
		}

		public PropertyTransition Clone()
		{
			return new PropertyTransition(PropertyName, ItemName, StartTime, EndTime, EasingData);
		}

		public static bool operator ==(PropertyTransition a, PropertyTransition b)
		{
			// Casting to object keeps the null checks from calling this overloaded operator again,
			// which would recurse.
			if ((object) a == null)
			{
				return (object) b == null;
			}

			return a.Equals(b);
		}

		public static bool operator !=(PropertyTransition a, PropertyTransition b)
		{
			return !(a == b);
		}

		protected bool Equals(PropertyTransition other)
		{
			if ((object) other == null)
			{
				return false;
			}

			// The times are compared exactly here, unlike the tolerance used in
			// IsDefaultParameters.
			return string.Equals(PropertyName, other.PropertyName) && Equals(ItemName, other.ItemName) &&
			       StartTime.Equals(other.StartTime) && EndTime.Equals(other.EndTime) &&
			       EasingData.Equals(other.EasingData);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((PropertyTransition) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = (PropertyName != null ? PropertyName.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (ItemName != null ? ItemName.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ StartTime.GetHashCode();
				hashCode = (hashCode*397) ^ EndTime.GetHashCode();
				hashCode = (hashCode*397) ^ EasingData.GetHashCode();
				return hashCode;
			}
		}
	}
}
