/*
 * Keyframes whose values switch instead of blending. On each scroll at most one keyframe is
 * applied: either the one exactly at the new position, or one the scroll has just passed over.
 * Connections between keyframes are not drawn.
 */
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Data.Discrete
{
	public class DiscreteKeyframe : BindingKeyframe
	{
		public override global::Brabedex.Scripts.Bindings.Keyframes.KeyframeType Type => global::Brabedex.Scripts.Bindings.Keyframes.KeyframeType.Discrete;

		protected DiscreteKeyframe(PropertyKeyframesBase parent, int scrollValue, object bindedValue)
			: base(parent, scrollValue, bindedValue)
		{ }

		public DiscreteKeyframe(PropertyKeyframesBase parent)
			: base (parent)
		{}

		public DiscreteKeyframe()
		{ }
	}

	public class DiscreteKeyframes : PropertyKeyframesBase
	{
		public override bool ShowConnections => false;

		public DiscreteKeyframes(ItemBindings bindings, ItemBase item, string propertyName)
			: base(bindings, item, propertyName) {}

		public override BindingKeyframe CreateKeyframe() =>
			new DiscreteKeyframe(this);

		protected override void ScrollTo(int oldPosition, int newPosition)
		{
			var keyframe = GetKeyframeToExecute(oldPosition, newPosition);
			if (keyframe != null && keyframe.IsValid)
				keyframe.Apply();
		}

		/// <summary>
		/// Example with keyframes at 10 and 30. Scrolling from 5 to 20 finds nothing at 20; if
		/// GetPrevious yields 10, which is not before 5, that keyframe applies. Scrolling from 15
		/// to 20 applies nothing, because 10 lies before the start. Backward scrolls use GetNext
		/// the same way.
		/// </summary>
		private BindingKeyframe GetKeyframeToExecute(int oldPosition, int newPosition)
		{
			var keyframe = Keyframes.TryGetValue(newPosition);
			if (keyframe == null)
			{
				if (newPosition > oldPosition)
				{
					var previous = Keyframes.GetPrevious(newPosition);
					if (previous != null && previous.ScrollValue >= oldPosition)
						keyframe = previous;
				}
				else
				{
					var next = Keyframes.GetNext(newPosition);
					if (next != null && next.ScrollValue <= oldPosition)
						keyframe = next;
				}
			}

			return keyframe;
		}
	}
}
