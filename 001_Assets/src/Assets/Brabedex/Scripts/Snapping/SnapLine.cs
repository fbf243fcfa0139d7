/*
 * A UI element stretched into a straight line between two world points, loaded through a resources
 * prefab singleton. SetPosition sets its width to the distance divided by the world size of a
 * pixel, moves it to start and rotates it toward end.
 */
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Snapping
{
    [ResourcesPath("Prefabs/Snapping/SnapLine", false)]
    public class SnapLine : RectTransformBehaviour
    {
        public float AdditionalWidth;

        public static SnapLine Instance
        {
            get { return ResourcesSingleton<SnapLine>.Instance; }
        }

        public static SnapLine Instantiate(Transform parent)
        {
            return ResourcesSingleton<SnapLine>.Instantiate(parent);
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public void SetPosition(Vector2 start, Vector2 end)
        {
            var dif = end - start;

            var distance = dif.magnitude;

            var pixel = RectTransform.GetWorldPixelSize();
            // Example: a distance of 200, a pixel size of 2 and an AdditionalWidth of 1 give a
            // width of 101.
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (distance / pixel) + AdditionalWidth);
            RectTransform.transform.position = start;
            // Atan2 of the difference, converted to degrees, turns the width axis toward end.
            RectTransform.SetLocalEulerAngles(z: dif.Atan2().RadiansToDegrees());
        }
    }
}
