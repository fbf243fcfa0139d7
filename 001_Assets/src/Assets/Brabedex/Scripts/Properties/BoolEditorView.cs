/*
 * Base editor that binds a property to the first child Toggle. User clicks send the toggle state
 * through ChangeValue unless a value is being applied, and item values are shown with null treated
 * as off.
 */
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
	public class BoolEditorView : EditorPropertyBase
	{
		protected override void Awake()
		{
			base.Awake();
			Toggle = GetComponentInChildren<Toggle>();
			Toggle.onValueChanged.AddListener(OnToggleChanged);
		}

		protected bool? BoolValue {
			get { return (bool?) Value; }
		}

		protected Toggle Toggle { get; private set; }

		protected virtual void OnToggleChanged(bool value)
		{
			if (!IsChangingValue) {
				ChangeValue(Toggle.isOn);
			}
		}

		protected override void OnItemValueChanged()
		{
			Toggle.isOn = BoolValue == true;
		}
	}
}
