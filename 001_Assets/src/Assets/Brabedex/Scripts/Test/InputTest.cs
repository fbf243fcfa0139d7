/*
 * On Start, builds a left-button PointerEventData for the current EventSystem and sets its click
 * count; the event is neither dispatched nor stored.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Test
{
	public class InputTest : BehaviourBase
	{
		protected override void Start()
		{
			base.Start();

			var p = new PointerEventData(EventSystem.current);
			p.button = PointerEventData.InputButton.Left;
			p.clickCount = 1;
			p.clickCount = 2;
		}
	}
}
