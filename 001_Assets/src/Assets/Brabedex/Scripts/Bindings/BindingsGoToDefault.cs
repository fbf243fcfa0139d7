/*
 * Scrolls the parent BindingsRuller back to its default when this element is clicked twice within
 * the ClickCounter's 0.5 window. Update ticks the counter so that earlier clicks expire.
 */
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine.EventSystems;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingsGoToDefault : RectTransformBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		private readonly ClickCounter _clickCounter = new ClickCounter(0.5f);

		const int DoubleClickCount = 2;
		
		private BindingsRuller _ruller;

		protected override void Awake()
		{
			base.Awake();
			_ruller = GetComponentInParent<BindingsRuller>();
		}

		public void Update()
		{
			_clickCounter.UpdateWithDeltaTime();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			_clickCounter.Click();
			// Only the click that makes the count exactly 2 triggers the scroll.
			if (_clickCounter.ClickCount == DoubleClickCount)
			{
				_ruller.ScrollToDefault();
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
		}
	}
}
