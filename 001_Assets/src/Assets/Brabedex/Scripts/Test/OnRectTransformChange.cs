/*
 * Overrides each lifecycle, layout and hierarchy callback of RectTransformBehaviour with a body
 * that only forwards to the base method. The class therefore behaves exactly like its base, and
 * each override is a place where code can be added around that callback.
 */
using Assets.Telriren.UnityUtils.UI;

namespace Assets.Brabedex.Scripts.Test
{
	public class OnRectTransformChange : RectTransformBehaviour
	{
		/// <summary>
		/// Every override keeps its base call; removing one would skip whatever the base class does
		/// in that callback.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override bool IsActive()
		{
			return base.IsActive();
		}

		/// <summary>
		/// Runs when the RectTransform's size changes; code added here can read the new size after
		/// the base call.
		/// </summary>
		protected override void OnRectTransformDimensionsChange()
		{
			base.OnRectTransformDimensionsChange();
		}

		protected override void OnBeforeTransformParentChanged()
		{
			base.OnBeforeTransformParentChanged();
		}

		protected override void OnTransformParentChanged()
		{
			base.OnTransformParentChanged();
		}

		protected override void OnDidApplyAnimationProperties()
		{
			base.OnDidApplyAnimationProperties();
		}

		protected override void OnCanvasGroupChanged()
		{
			base.OnCanvasGroupChanged();
		}

		protected override void OnCanvasHierarchyChanged()
		{
			base.OnCanvasHierarchyChanged();
		}
	}
}
