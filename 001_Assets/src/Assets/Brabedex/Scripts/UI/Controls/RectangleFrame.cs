/*
 * Frame loaded from the RectangleFrame prefab and sized to cover a given RectTransform. AddTo
 * instantiates the frame under the target, then sets it to the parent's rect size and moves it to
 * anchored position zero.
 */
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    [ResourcesPath("Prefabs/UI/RectangleFrame", false)]
    public class RectangleFrame : RectTransformBehaviour
    {
        public static RectangleFrame AddTo(RectTransform transform)
        {
            var frame = ResourcesSingleton<RectangleFrame>.Instantiate(transform);
            frame.Initialize();
            return frame;
        }

        private void Initialize()
        {

            // Reads the parent's rect, so the frame must already be parented. The size is applied
            // ignoring anchors and pivot.
            RectTransform.SetSize(((RectTransform)RectTransform.parent).rect.size, CoordinateSystem.IgnoreAnchorsAndPivot);
            RectTransform.anchoredPosition = Vector3.zero;
        }
    }
}
