/*
 * Capture camera whose canvas is the one on the TemplateContainer of the nearest parent
 * TemplateRenderer, looked up once in Awake.
 */
using Brabedex.Scripts.CameraControl;
using UnityEngine;

namespace Brabedex.Scripts.Video
{
	public class TemplateCamera : CaptureCamera
	{
		private TemplateRenderer _templateRenderer;

		protected override void Awake()
		{
			base.Awake();

			_templateRenderer = GetComponentInParent<TemplateRenderer>();
		}

		protected override Canvas GetCanvas()
		{
			return _templateRenderer.TemplateContainer.GetComponent<Canvas>();
		}
	}
}
