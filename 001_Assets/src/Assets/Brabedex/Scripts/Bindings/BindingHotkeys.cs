/*
 * Moves the bindings ruller's thumb by one unit per key press, forward or backward, but only while
 * the panel is visible and workspace hotkeys are not blocked. Awake wires two KeyRepeater
 * instances to MoveRuller. Update must tick both every frame so their KeyPressed events can fire.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityTools.Behaviour;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingHotkeys : BehaviourBase
	{
		private BindingsView _panel;
		private KeyRepeater _forward;
		private KeyRepeater _backward;
		const int ShiftPressedOffset = 10;

		protected override void Awake()
		{
			base.Awake();

			_panel = GetComponent<BindingsView>();

			_forward = new KeyRepeater(ControlsConstants.BindingForwardPixel);
			_forward.KeyPressed += _ => MoveRuller(1);

			_backward = new KeyRepeater(ControlsConstants.BindingBackwardPixel);
			_backward.KeyPressed += _ => MoveRuller(-1);
		}

		public void Update()
		{
			_forward.UpdateWithDeltaTime();
			_backward.UpdateWithDeltaTime();
		}

		private void MoveRuller(int direction)
		{
			if (!_panel.IsVisible || _panel.Workspace.Selection.IsHotkeysBlocked)
			{
				return;
			}

			if (ControlsConstants.BindingFastPixelMovement.IsAnyKey())
			{
				// Holding a fast-movement key scales the step, so a backward press moves -1 * 10 =
				// -10.
				direction *= ShiftPressedOffset;
			}

			_panel.Ruller.ThumbPosition += direction;
		}
	}
}
