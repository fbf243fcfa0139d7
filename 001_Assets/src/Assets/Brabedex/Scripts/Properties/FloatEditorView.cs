/*
 * Numeric property editor made of a NumericStepper and a DragValueChanger. Both controls send live
 * values through OnEditorValueChanged, which writes without committing. When either control ends a
 * change, OnEditorChangeEnd commits the pending command. Incoming values reach the stepper through
 * UpdateNumericStepper. Subclasses override these two virtual methods to transform values in each
 * direction.
 */
using Assets.Externals.Telriren.UnityUtils.UnityEditor.Utils;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Properties.Editing;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using UnityEngine;

// ReSharper disable IdentifierTypo
// ReSharper disable once CheckNamespace
namespace Assets.Brabedex.Scripts.Properties
{
	public class FloatEditorView : EditorPropertyBase, ISelectableEditor
	{
		/// <summary>
		/// Shows at most two decimal places.
		/// </summary>
		private const string Format = "0.##";
		public NullableEditorFloat Min;
		public NullableEditorFloat Max;
		public NullableEditorFloat Step;

		protected NumericStepper NumericStepper { get; private set; }
		protected DragValueChanger DragChanger { get; private set; }

		public float FloatValue
		{
			get { return (float)Value; }
		}

		public float? FloatNullValue
		{
			get { return (float?)Value; }
		}

		public Selectable Selectable
		{
			get { return NumericStepper.InputField; }
		}

		protected override void Awake()
		{
			base.Awake();
			NumericStepper = GetComponentInChildren<NumericStepper>();
			// The stepper gets Min and Max as they are, while the drag changer gets GetValue() of
			// each.
			NumericStepper.Max = Max;
			NumericStepper.Min = Min;
			NumericStepper.Format = Format;
			// The step is applied only when enabled; otherwise both controls keep their own
			// default.
			if (Step.Enabled)
			{
				NumericStepper.Step = Step.Value;
			}

			NumericStepper.ValueChangeEvent += OnStepperChange;
			NumericStepper.ValueChangeEndEvent += n => OnEditorChangeEnd();
			DragChanger = GetComponentInChildren<DragValueChanger>();
			DragChanger.ValueChangeEvent += OnDragValueChanged;
			DragChanger.ValueChangeEndEvent += d => OnEditorChangeEnd();
			if (Step.Enabled)
			{
				DragChanger.Step = Step.Value;
				NumericStepper.Step = Step.Value;
			}
			DragChanger.MinValue = Min.GetValue();
			DragChanger.MaxValue = Max.GetValue();
		}

		public void Update()
		{
			// Pressing the end-edit control while focus is inside this editor clears the
			// selection, which ends typing.
			if (ControlsConstants.PropertyEndEdit.IsDown() && gameObject.IsChildHasFocus())
			{
				EventSystem.current.SetSelectedGameObject(null);
			}
		}

		protected virtual void OnEditorChangeEnd()
		{
			CommitCommand();
		}

		protected override object ProcessValue(object value)
		{
			// A boxed int cannot be unboxed as float, so ints are converted here before casts such
			// as FloatValue. For example, a boxed 3 is stored as 3f.
			if (value is int)
			{
				value = (float)(int)value;
			}
			return value;
		}

		protected override void OnItemValueChanged()
		{
			UpdateNumericStepper((float?)Value);
		}

		protected virtual void UpdateNumericStepper(float? value)
		{
			NumericStepper.Value = value;
		}

		protected void OnDragValueChanged(DragValueChanger obj)
		{
			// CurrentValue must hold a value when the drag event fires.
			OnEditorValueChanged(DragChanger.CurrentValue.Value);
		}

		protected virtual void OnEditorValueChanged(float value)
		{
			// False skips the commit. The command is committed later in OnEditorChangeEnd.
			ChangeValue(value, false);
		}

		protected void OnStepperChange(NumericStepper numericStepper)
		{
			// An empty stepper value sends nothing.
			if (numericStepper.Value != null) OnEditorValueChanged(numericStepper.Value.Value);
		}
	}
}
