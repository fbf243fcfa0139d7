/*
 * Test panel that moves the system cursor in one of two ways. Move uses the integer coordinates
 * typed into two input fields. Test uses the click position of the test button. Awake finds the
 * four named child controls, attaches both click handlers and starts both fields at 0.
 */
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Test
{
	public class MouseMovementTest : BehaviourBase
	{
		private InputField _xInputField;
		private InputField _yInputField;
		private Button _moveButton;
		private Button _testButton;

		protected override void Awake()
		{
			base.Awake();

			_xInputField = this.GetComponentInChildren<InputField>("XInputField", true);
			_yInputField = this.GetComponentInChildren<InputField>("YInputField", true);
			_moveButton = this.GetComponentInChildren<Button>("MoveButton", true);
			_testButton = this.GetComponentInChildren<Button>("TestButton", true);

			_moveButton.onClick.AddListener(OnMoveClick);
			_testButton.onClick.AddListener(OnTestClick);

			// Starting at 0 means an immediate Move click sends the cursor to (0, 0).
			_xInputField.text = 0.ToString();
			_yInputField.text = 0.ToString();
		}

		private void OnTestClick()
		{
			MouseSimulation.MoveCursor(_testButton.gameObject.GetClickPosition());
		}

		private void OnMoveClick()
		{
			// Each field is parsed with the ToInt extension, so "120" and "45" move the cursor to
			// (120, 45).
			MouseSimulation.MoveCursor(new Vector2(_xInputField.text.ToInt(), _yInputField.text.ToInt()));
		}
	}
}
