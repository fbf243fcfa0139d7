/*
 * Shows the property value in the instance-of message, and hides the text object whenever the
 * value is null.
 */
using Assets.Brabedex.Scripts.Texts;
using UnityEngine;
using UnityEngine.UI;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.Properties.Symbol
{
	public class ShowStringPropertyEditor : EditorPropertyBase
	{
		private Text _text;

		protected override void Awake()
		{
			base.Awake();
			// Uses the first Text found among the children.
			_text = GetComponentInChildren<Text>();
		}

		protected override void OnItemValueChanged()
		{
			_text.gameObject.SetActive(Value != null);
			if (Value != null)
				_text.text = Messages.InstanceOfX.FormatThis(Value);
		}
	}
}
