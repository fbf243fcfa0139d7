/*
 * Sizing, scaling and space conversions for RectTransforms. Sizes are read and written either
 * through sizeDelta or, with CoordinateSystem.IgnoreAnchorsAndPivot, through the actual rect.
 * World, target-local and screen bounds all go through one shared four-slot Corners buffer and
 * BoundsOf, which turns points into an axis-aligned Rect. Screen conversions use the camera of the
 * root canvas, or none for an overlay canvas, as RectTransformUtility expects.
 */
using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Filled and consumed within a single call; the values returned are copies, so later calls
        /// don't change them.
        /// </summary>
        private static readonly Vector3[] Corners = new Vector3[4];

        public static Vector2 GetSize(this RectTransform rectTransform, CoordinateSystem? coordinateSystem = null)
        {
            // Without a coordinate system the size is the sizeDelta, which equals the rect's size
            // only when the anchors meet at one point.
            return coordinateSystem == CoordinateSystem.IgnoreAnchorsAndPivot ? rectTransform.rect.size : rectTransform.sizeDelta;
        }

        // Sizes are rounded to whole units unless round is false.
        public static void SetSize(this RectTransform rectTransform, Vector2 size, CoordinateSystem? coordinateSystem = null, bool round = true)
        {
            if (round)
            {
                // Mathf.Round sends halves to the even integer, so 10.5 becomes 10 and 11.5
                // becomes 12.
                size = new Vector2(Mathf.Round(size.x), Mathf.Round(size.y));
            }
            if (coordinateSystem == CoordinateSystem.IgnoreAnchorsAndPivot)
            {
                // Sets the actual width and height, adjusting sizeDelta for the anchored span.
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
            }
            else
            {
                rectTransform.sizeDelta = size;
            }
        }

        public static void SetSizeWithCurrentAnchors(this RectTransform rectTransform, Vector2 size)
        {
            // The unrounded setter for exact sizes.
            rectTransform.SetSize(size, CoordinateSystem.IgnoreAnchorsAndPivot, false);
        }

        public static void SetWidth(this RectTransform rectTransform, float width, CoordinateSystem? coordinateSystem = null, bool round = true)
        {
            // The other axis is read in the same system and written back, so it stays as it was
            // unless rounding changes it: a height of 20.5 becomes 20.
            var size = rectTransform.GetSize(coordinateSystem);
            rectTransform.SetSize(new Vector2(width, size.y), coordinateSystem, round);
        }

        public static void SetHeight(this RectTransform rectTransform, float height, CoordinateSystem? coordinateSystem = null, bool round = true)
        {
            var size = rectTransform.GetSize(coordinateSystem);
            rectTransform.SetSize(new Vector2(size.x, height), coordinateSystem, round);
        }

        // The size of the rect, negative on the axes where the local scale is negative.
        public static Vector2 GetSignedSize(this RectTransform rectTransform)
        {
            var scale = rectTransform.localScale;
            var size = rectTransform.rect.size;
            // Mathf.Sign gives 1 for zero, so a zero scale counts as positive.
            return new Vector2(size.x * Mathf.Sign(scale.x), size.y * Mathf.Sign(scale.y));
        }

        // Sets the size of the rect and the sign of the local scale from the signed values given.
        public static void SetSignedSize(this RectTransform rectTransform, float? width = null, float? height = null)
        {
            var scale = rectTransform.localScale;
            if (width != null)
            {
                // The rect takes the magnitude and the scale takes the sign: a width of -50 gives
                // a width of 50 and an x scale of the same magnitude made negative; a zero width
                // leaves the scale positive.
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Math.Abs(width.Value));
                scale.x = Math.Abs(scale.x) * Mathf.Sign(width.Value);
            }
            if (height != null)
            {
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Math.Abs(height.Value));
                scale.y = Math.Abs(scale.y) * Mathf.Sign(height.Value);
            }
            // With both arguments null the scale is written back unchanged.
            rectTransform.localScale = scale;
        }

        public static void SetSignedSize(this RectTransform rectTransform, Vector2 size)
        {
            rectTransform.SetSignedSize(size.x, size.y);
        }

        public static Vector2 GetLocalCenterPivotOffset(this RectTransform rectTransform)
        {
            // rect is relative to the pivot, so its center is the offset from pivot to center: a
            // 100 by 50 rect pivoted at its bottom left gives (50, 25).
            return rectTransform.rect.center;
        }

        public static RectTransform GetCanvas(this RectTransform rectTransform)
        {
            var canvas = rectTransform.GetComponentInParent<Canvas>();
            // Returns the topmost canvas's transform, or null when no Canvas is found on the
            // object or above.
            return canvas == null ? null : (RectTransform)canvas.rootCanvas.transform;
        }

        public static Vector2 GetWorldCenter(this RectTransform rectTransform)
        {
            // The result drops the world z.
            return rectTransform.TransformPoint(rectTransform.rect.center);
        }

        public static Vector2 GetWorldCorner(this RectTransform rectTransform, RectCorner corner = RectCorner.BottomLeft)
        {
            rectTransform.GetWorldCorners(Corners);
            // RectCorner's order matches GetWorldCorners, so the enum value is the index.
            return Corners[(int)corner];
        }

        // The world size of one local unit.
        public static float GetWorldPixelSize(this RectTransform rectTransform)
        {
            // Only the x axis of the lossy scale is used.
            return Math.Abs(rectTransform.lossyScale.x);
        }

        public static Rect GetWorldRect(this RectTransform rectTransform)
        {
            return rectTransform.GetWorldBounds();
        }

        public static Rect GetWorldBounds(this RectTransform rectTransform)
        {
            rectTransform.GetWorldCorners(Corners);
            // A rotated rect gets the box around its corners, larger than the rect; z is dropped.
            return BoundsOf(Corners);
        }

        public static Vector2 GetWorldSize(this RectTransform rectTransform)
        {
            return rectTransform.GetWorldBounds().size;
        }

        // The bounds of the rect in the local space of the target.
        public static Rect GetBoundsIn(this RectTransform rectTransform, Transform target)
        {
            rectTransform.GetWorldCorners(Corners);
            for (int i = 0; i < Corners.Length; i++)
            {
                // Done in place, so the buffer holds target-space points when bounded.
                Corners[i] = target.InverseTransformPoint(Corners[i]);
            }
            return BoundsOf(Corners);
        }

        // The world bounds of a rect given in the local space of the transform.
        public static Rect TransformBounds(this RectTransform rectTransform, Rect localRect)
        {
            // Filled in GetWorldCorners order, though BoundsOf doesn't depend on it.
            Corners[0] = rectTransform.TransformPoint(new Vector2(localRect.xMin, localRect.yMin));
            Corners[1] = rectTransform.TransformPoint(new Vector2(localRect.xMin, localRect.yMax));
            Corners[2] = rectTransform.TransformPoint(new Vector2(localRect.xMax, localRect.yMax));
            Corners[3] = rectTransform.TransformPoint(new Vector2(localRect.xMax, localRect.yMin));
            return BoundsOf(Corners);
        }

        public static Rect GetScreenBounds(this RectTransform rectTransform)
        {
            var camera = GetCamera(rectTransform);
            rectTransform.GetWorldCorners(Corners);
            for (int i = 0; i < Corners.Length; i++)
            {
                // A null camera, from an overlay canvas, treats world points as screen points.
                Corners[i] = RectTransformUtility.WorldToScreenPoint(camera, Corners[i]);
            }
            return BoundsOf(Corners);
        }

        // The size of the screen that the rect transform is shown on: its camera's, or the whole screen's.
        public static Vector2 ScreenSize(this RectTransform rectTransform)
        {
            var camera = GetCamera(rectTransform);
            // With no camera, as on an overlay canvas or with no canvas above, the whole screen
            // size is used.
            return camera != null ? camera.pixelRect.size : new Vector2(Screen.width, Screen.height);
        }

        public static Vector2 ScreenPointToLocal(this RectTransform rectTransform, Vector2 screenPoint, Camera camera = null)
        {
            Vector2 localPoint;
            // A passed camera wins over the canvas's camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, camera ?? GetCamera(rectTransform), out localPoint);
            return localPoint;
        }

        public static Vector2 LocalToScreenPoint(this RectTransform rectTransform, Vector2 localPoint)
        {
            return RectTransformUtility.WorldToScreenPoint(GetCamera(rectTransform), rectTransform.TransformPoint(localPoint));
        }

        public static Vector2 GetLocalMousePosition(this RectTransform rectTransform, Camera camera = null)
        {
            return rectTransform.ScreenPointToLocal(Input.mousePosition, camera);
        }

        public static bool ContainsScreenPoint(this RectTransform rectTransform, Vector2 screenPoint)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPoint, GetCamera(rectTransform));
        }

        public static bool ContainsCurrentMousePoint(this RectTransform rectTransform, Camera camera = null)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition, camera ?? GetCamera(rectTransform));
        }

        // The screen distance from the mouse to the rect, zero inside it.
        public static float GetMouseDistance(this RectTransform rectTransform)
        {
            var bounds = rectTransform.GetScreenBounds();
            Vector2 mouse = Input.mousePosition;
            // Distance on each axis is zero inside the span: bounds x 0..100 and y 0..50 with the
            // mouse at (130, 20) give dx 30, dy 0 and a distance of 30.
            float dx = Math.Max(0, Math.Max(bounds.xMin - mouse.x, mouse.x - bounds.xMax));
            float dy = Math.Max(0, Math.Max(bounds.yMin - mouse.y, mouse.y - bounds.yMax));
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        private static Camera GetCamera(RectTransform rectTransform)
        {
            var canvas = rectTransform.GetComponentInParent<Canvas>();
            if (canvas == null)
            {
                return null;
            }
            var rootCanvas = canvas.rootCanvas;
            // Overlay canvases render without a camera, and RectTransformUtility reads a null
            // camera as screen space; a non-overlay canvas with no worldCamera also gives null.
            return rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : rootCanvas.worldCamera;
        }

        private static Rect BoundsOf(Vector3[] points)
        {
            // Needs at least one point; converting to Vector2 drops z.
            Vector2 min = points[0];
            Vector2 max = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                min = Vector2.Min(min, points[i]);
                max = Vector2.Max(max, points[i]);
            }
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }
    }
}
