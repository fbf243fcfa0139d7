/*
 * While a hotkey is held, forces every IButtonStates child to Pressed, and afterwards restores the
 * states they had just before the press. Update polls the key each frame unless the workspace
 * selection blocks hotkeys. The IsPressed setter acts only on a change and then calls Press or
 * Release.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using Assets.Brabedex.Scripts.UI.Menu;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.InputProcessing;

namespace Brabedex.Scripts.UI.InputParts
{
	public class HotkeyStateSwitcher : BehaviourBase
	{
		public KeyCombination Hotkey;
		private Dictionary<IButtonStates, ButtonState> _oldStates;
		private List<IButtonStates> _objects;
		private bool _isPressed;
		private TopPanel _panel;

		protected override void Awake()
		{
			base.Awake();
			_objects = GetComponentsInChildren<IButtonStates>().ToList();
			// Every entry starts at Default, and Press overwrites it with the real state.
			_oldStates = _objects.ToDictionary(i => i, i => ButtonState.Default);
			_panel = GetComponentInParent<TopPanel>();
		}

		public bool IsPressed
		{
			get { return _isPressed; }
			set
			{
				if (_isPressed != value)
				{
					_isPressed = value;
					if (value)
					{
						Press();
					}
					else
					{
						Release();
					}
				}
			}
		}

		private void Release()
		{
			// All states are restored first, and only then does each object refresh.
			foreach (var pair in _oldStates)
			{
				pair.Key.State = pair.Value;
			}
			foreach (var key in _oldStates.Keys)
			{
				key.UpdateState();

			}
		}

		private void Press()
		{
			foreach (var obj in _objects)
			{
				var state = obj.State;
				obj.State = ButtonState.Pressed;
				// The state is saved anew on every press, so a release always returns to the state
				// from just before that press.
				_oldStates[obj] = state;
			}
		}

		public void Update()
		{
			// While hotkeys are blocked, IsPressed doesn't change. A press in progress stays
			// Pressed until they are unblocked.
			if (!_panel.Workspace.Selection.IsHotkeysBlocked)
			{
				IsPressed = Hotkey.IsPressed;
			}
		}

	}
}
