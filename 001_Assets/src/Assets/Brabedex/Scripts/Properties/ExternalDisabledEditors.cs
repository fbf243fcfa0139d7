/*
 * Switches a group of editors on or off from outside through a CanvasGroup: setting IsEnabled
 * changes interactability, refreshes the alpha and raises IsEnabledChangeEvent.
 */
using System;
using global::Brabedex.Scripts.Utils;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;
// ReSharper disable IdentifierTypo

// ReSharper disable once CheckNamespace
namespace Assets.Brabedex.Scripts.Properties
{
	public class ExternalDisabledEditors : RectTransformBehaviour
	{
		private CanvasGroup _canvasGroup;

		private bool _isEnabled = true;

		public event Action<bool> IsEnabledChangeEvent;


		protected override void Awake()
		{
			base.Awake();
			// The setter uses this group, so IsEnabled must not be assigned before Awake.
			_canvasGroup = gameObject.ForceComponent<CanvasGroup>();
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				// Nothing compares old and new, so the event is raised on every assignment.
				_isEnabled = value;
				_canvasGroup.interactable = value;
				_canvasGroup.RefreshEnabledAlpha();
				IsEnabledChangeEvent.Dispatch(value);
			}
		}
	}
}
