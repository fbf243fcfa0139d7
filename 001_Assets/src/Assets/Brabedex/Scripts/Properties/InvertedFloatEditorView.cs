/*
 * Float editor that shows the negated value: incoming values are negated for the stepper, and
 * edits are negated back, so a stored 5 shows as −5.
 */
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;

// ReSharper disable once CheckNamespace
namespace Assets.Brabedex.Scripts.Properties
{
	public class InvertedFloatEditorView : FloatEditorView
	{
		protected override void UpdateNumericStepper(float? value)
		{
			NumericStepper.Value = -value;
		}

		protected override void OnEditorValueChanged(float value)
		{
			base.OnEditorValueChanged(-value);
		}
	}
}
