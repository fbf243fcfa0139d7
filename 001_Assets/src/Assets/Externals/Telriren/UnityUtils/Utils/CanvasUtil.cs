using System.Linq;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Utils
{
    // The application's main canvas, set by the scene's start (once that scene is gone, the root canvas of
    // the scene that follows it), and conversions between the screen and the canvas' world space.
    public static class CanvasUtil
    {
        private static Canvas _canvas;

        public static Canvas Canvas
        {
            get
            {
                if (_canvas == null)
                {
                    _canvas = Object.FindObjectsOfType<Canvas>().FirstOrDefault(c => c.isRootCanvas);
                }
                return _canvas;
            }
        }

        // The world size of one canvas unit.
        public static float PixelSize
        {
            get { return Canvas.transform.lossyScale.x; }
        }

        public static Vector2 MousePosition
        {
            get { return ScreenToCanvas(Input.mousePosition); }
        }

        public static void Initialize(Canvas canvas)
        {
            _canvas = canvas;
        }

        public static Vector2 ScreenToCanvas(Vector2 screenPosition)
        {
            Camera camera = Canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : Canvas.worldCamera;
            RectTransformUtility.ScreenPointToWorldPointInRectangle((RectTransform)Canvas.transform, screenPosition,
                camera, out Vector3 worldPosition);
            return worldPosition;
        }
    }
}
