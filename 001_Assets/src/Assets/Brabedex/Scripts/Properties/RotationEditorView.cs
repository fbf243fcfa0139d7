/*
 * Extends the inverted float editor with minus and plus buttons, each stepping the current angle
 * by 45 degrees through ChangeValue.
 */
using Brabedex.Scripts.Utils;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Properties
{
    public class RotationEditorView : InvertedFloatEditorView
    {
	    private const float SpinDegrees = 45;

		private Button _minusButton;
	    private Button _plusButton;

	    protected override void Awake()
	    {
	        base.Awake();

			_minusButton = GetComponentInChildren<Button>("MinusButton");
			_plusButton = GetComponentInChildren<Button>("PlusButton");


			// The null-conditional lets the view work without either button, and AddSpin does
			// nothing while Value is null.
			_minusButton?.onClick.AddListener(() => AddSpin(-1));
			_plusButton?.onClick.AddListener(() => AddSpin(1));
		}

	    private void AddSpin(float direction)
	    {
		    if (Value != null)
			    ChangeValue((float)Value + direction * SpinDegrees);
	    }
    }
}
