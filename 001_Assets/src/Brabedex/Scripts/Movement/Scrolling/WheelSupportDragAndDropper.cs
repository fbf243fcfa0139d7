/*
 * Base class for draggers that also scroll by wheel. It adds a WheelSupport to the same GameObject
 * during initialization and destroys it when this component is destroyed.
 */
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.Movement.Scrolling
{
	public abstract class WheelSupportDragAndDropper : DragAndDropper, IWheelScroller
	{
		protected WheelSupport WheelSupport { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			Initialize();
		}

		protected override void DoInitialize()
		{
			base.DoInitialize();
			// Initialization has to set this property first, because the scroller reads it every
			// frame.
			WheelSupport = gameObject.ForceComponent<WheelSupport>();
			WheelSupport.EnsureInitialized();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			WheelSupport.Destroy();
		}

		public abstract void ScrollByWheel(Vector2 offset);
	}
}
