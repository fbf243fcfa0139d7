/*
 * Holds a spacer's RectTransform at the size in its Size field. It checks on Awake and on every
 * frame, and resizes only when the current rect differs.
 */
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.Common
{
	[ResourcesPath("Prefabs/Common/Spacer")]
	public class Spacer : RectTransformBehaviour
	{

		public Vector2 Size;

		public static Spacer Instantiate(Transform parent)
		{
			// Creation goes through ResourcesSingleton<Spacer>, with the given transform as the
			// parent.
			return ResourcesSingleton<Spacer>.Instantiate(parent);
		}

		protected override void Awake()
		{
			base.Awake();
			RefreshSize();
		}

		public void Update()
		{
			RefreshSize();
		}

		private void RefreshSize()
		{
			if (RectTransform.rect.size != Size)
			{
				RectTransform.SetSize(Size);
			}
		}
	}
}
