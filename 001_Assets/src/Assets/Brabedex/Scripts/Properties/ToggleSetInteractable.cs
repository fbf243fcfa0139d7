using Brabedex.Scripts.Utils;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
	/// <summary>
	/// Integrate toggle interaction state with inner CanvasGroup interactive component and also with ExternalDisableEditor - if one of them cause
	/// to set interactable state to false, final interactable state becomes false.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class ToggleSetInteractable : RectTransformBehaviour
    {
	    private Toggle _toggle;
	    private CanvasGroup _canvasGroup;
		private ExternalDisabledEditors _externalEnabler;

		protected override void Awake()
		{
			base.Awake();
			_toggle = GetComponentInChildren<Toggle>();
			_toggle.onValueChanged.AddListener(OnToggleChange);
			_canvasGroup = GetComponent<CanvasGroup>();
			_externalEnabler = GetComponent<ExternalDisabledEditors>();
			if (_externalEnabler)
			{
				_externalEnabler.IsEnabledChangeEvent += OnExternalEnabledChange;
			}
		}

		private void OnExternalEnabledChange(bool obj)
		{
			RefreshEnabled();
		}

		private void OnToggleChange(bool value)
	    {
		    RefreshEnabled();
		}

		private void RefreshEnabled()
		{
			var externalEnabled = _externalEnabler == null || _externalEnabler.IsEnabled;
			_toggle.interactable = externalEnabled;
			var interactable = _toggle.isOn && externalEnabled;
			_canvasGroup.interactable = interactable;
			BrabedexUIUtil.RefreshEnabledAlpha(_canvasGroup);
		}
	}
}
