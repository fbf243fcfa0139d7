/*
 * Panel that edits the speed of one artboard transition. The speed is set through a numeric
 * stepper or, when present, a drag value changer, and both are limited to 0.1–10. Each finished
 * edit is run as a ChangeTransitionPropertiesCommand on the workspace. Refresh binds the panel to
 * a transition, or hides it when given null. While a transition is bound, the panel follows its
 * PropertiesChangeEvent to keep the drag changer's value up to date.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.Commands.Transitions;
using Assets.Brabedex.Scripts.Properties.Editing;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Animations.Properties
{
	public class TransitionProperties : RectTransformBehaviour
	{
		private const float MinSpeedValue = 0.1f;
		private const float MaxSpeedValue = 10f;
		private NumericStepper _speedNumericStepper;
		private ArtboardTransition _transition;
		private AnimationsPanel _animationsPanel;
		private DragValueChanger _dragValueChanger;
		private CanvasGroup _canvasGroup;
		private Text _transitionName;

		public bool IsVisible
		{
			get => _canvasGroup.interactable;
			set => _canvasGroup.SetVisibleAndInteractable(value);
		}

		protected override void Awake()
		{
			base.Awake();
			_animationsPanel = GetComponentInParent<AnimationsPanel>();

			_speedNumericStepper = GetComponentInChildren<NumericStepper>("SpeedNumericStepper", true);
			_speedNumericStepper.ValueChangeEndEvent += OnSpeedInputEndEdit;
			_speedNumericStepper.Min = MinSpeedValue;
			_speedNumericStepper.Max = MaxSpeedValue;

			// The drag changer is optional, and every use of it checks for null.
			_dragValueChanger = GetComponentInChildren<DragValueChanger>();
			if (_dragValueChanger != null)
			{
				_dragValueChanger.ValueChangeEvent += OnDragValueChanged; 
				_dragValueChanger.ValueChangeEndEvent += OnDragValueChangeEnd; 
				_dragValueChanger.MinValue = MinSpeedValue;
				_dragValueChanger.MaxValue = MaxSpeedValue;
			}
			_canvasGroup = GetComponent<CanvasGroup>();
			_canvasGroup.SetVisibleAndInteractable(false);
			_transitionName = GetComponentInChildren<Text>("TransitionName", true);
			IsVisible = false;
		}

		public void Refresh(ArtboardTransition transition)
		{
			// Unsubscribes from the old transition first, so its later changes no longer update
			// this panel.
			if (_transition != null)
			{
				_transition.PropertiesChangeEvent -= OnTransitionPropertiesChange;
			}

			_transition = transition;

			if (_transition != null)
			{
				// The stepper is only set here on rebinding; later speed changes update just the
				// drag changer.
				_speedNumericStepper.Value = _transition.Speed;
				RefreshProperties();
				_transition.PropertiesChangeEvent += OnTransitionPropertiesChange;
                _transitionName.text = _transition.Text;
			}

			IsVisible = _transition != null;
		}

		private void RefreshProperties()
		{
			if (_dragValueChanger != null)
			{
				_dragValueChanger.CurrentValue = _transition.Speed;
			}
		}

		private void OnSpeedInputEndEdit(NumericStepper numericStepper)
		{
			// The command is issued only when the stepper value differs from the current speed, so
			// an edit that changes nothing adds no command.
			var value = _speedNumericStepper.Value.Value;
			if (value != _transition.Speed)
			{
				_animationsPanel.Workspace.ExecuteCommand(new ChangeTransitionPropertiesCommand(_animationsPanel.Workspace, _transition, value));
			}
		}

		private void OnDragValueChangeEnd(DragValueChanger obj)
		{
			// Unlike the stepper, the end of a drag always issues a command, even when the value
			// has not changed.
			_animationsPanel.Workspace.ExecuteCommand(new ChangeTransitionPropertiesCommand(_animationsPanel.Workspace, _transition, _dragValueChanger.CurrentValue.Value));
		}

		private void OnDragValueChanged(DragValueChanger obj)
		{ }

		private void OnTransitionPropertiesChange(ArtboardTransition obj) => RefreshProperties();
	}
}
