/*
 * Binds three alignment toggles to a TextAnchor property of the selected items. Awake maps each
 * anchor to a named child toggle in a two-way dictionary, so lookups work from anchor to toggle
 * and back. A user toggle change is turned into the anchor of the active toggle and sent through
 * ChangeValue. OnItemValueChanged pushes the item value back into the toggles.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Telriren2D.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
	public class AlignPropertyView : EditorPropertyBase
	{
		protected override void Awake()
		{
			base.Awake();
			_toggleGroup = GetComponent<ToggleGroup>();

			Add(TextAnchor.UpperLeft, "LeftToggle");
			Add(TextAnchor.UpperCenter, "MiddleToggle");
			Add(TextAnchor.UpperRight, "RightToggle");
        }

	    private void Add(TextAnchor align, string toggleName)
	    {
	        Toggle toggle = this.GetComponentInChildren<Toggle>(toggleName, true);
            _aligns.Add(align, toggle);
            toggle.onValueChanged.AddListener(OnToggleChange);
        }

	    private void OnToggleChange(bool arg0)
	    {
            // Returns early while a value is being applied, with nothing selected, or during a
            // visibility change, so toggle updates made by code do not become property changes.
            if (IsChangingValue || Workspace.Selection.SelectedItems.IsEmpty() || ItemView.IsChangingVisibility)
            {
                return;
            }
            // The bool argument is ignored and the anchor is read from the group's active toggle.
            // The off-event of the previously active toggle therefore resolves to the same anchor,
            // and the comparison below filters it out.
            Toggle toggle = _toggleGroup.ActiveToggle();
	        if (toggle != null)
	        {
	            TextAnchor value = _aligns.GetKey(toggle);
	            TextAnchor? currentValue = (TextAnchor?) Value;
	            if (currentValue != value)
	            {
                    ChangeValue(value);
                }
	        }
        }

	    protected override void OnItemValueChanged()
	    {
	        TextAnchor? value = (TextAnchor?) Value;
	        // Every toggle is cleared first, so a null value shows as no alignment with all three
	        // toggles off.
	        _toggleGroup.SetAllTogglesOff(true);
	        if (value.HasValue)
	        {
	            _aligns[value.Value].isOn = true;
	        }
	    }

	    private readonly BiDictionary<TextAnchor, Toggle> _aligns =
	        new BiDictionary<TextAnchor, Toggle>();

        private ToggleGroup _toggleGroup;
	}
}
