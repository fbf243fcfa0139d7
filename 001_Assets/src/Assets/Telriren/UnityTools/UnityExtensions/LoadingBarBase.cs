using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Telriren.UnityTools.UnityExtensions
{
    // A loading bar: its Thumb is the child named "Thumb" that shows the progress.
    public class LoadingBarBase : RectTransformBehaviour
    {
        private const string ThumbName = "Thumb";

        protected RectTransform Thumb { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Thumb = (RectTransform) transform.FindDeepChild(ThumbName, true);
        }
    }
}
