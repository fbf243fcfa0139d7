/*
 * Places a ruller marker by mapping its ruller value to a local position, offset by the ruller's
 * scroll.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingsLimit : BehaviourBase
	{
		public float PositionInRuller { get; set; }

		public void RefreshRuller(float rullerPosition)
		{
			RefreshPosition(rullerPosition);
		}

		private void RefreshPosition(float rullerPosition)
		{
			// For example, a value of 40 at ruller position 30 gives 40*2.5-30 = 70.
			transform.SetLocalPosition(PositionInRuller * 2.5f - rullerPosition);
		}
	}
}
