/*
 * Extension helpers for in-engine tests. The Simulate…Click overloads each build a TestClicker set
 * with a click count, hold value or offset, and the drag overloads build a TestDragger that either
 * runs one Drag or starts, moves to a target and ends. World and canvas points become screen
 * points through RectTransformUtility, using the camera of the object's root canvas, or no camera
 * for overlay canvases. Component lookups search the component's own hierarchy, including inactive
 * objects except in GetVisible. ClickOutside and MoveMouseToPosition drive MouseSimulation
 * directly, then wait on TestBehaviour's frame helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Telriren.UnityUtils.UnityConstants;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Externals.Telriren.UnityUtils.Testing.Extensions
{
    // Clicks and drags on the objects of a scene, aimed at their screen positions. Offsets are in
    // screen pixels.
    public static class TestingGameObjectExtensions
    {
        /// <summary>
        /// SimulateLongAreaClick hands this value to TestClicker as WaitTime.
        /// </summary>
        private const float LongClickTime = 1f;
        /// <summary>
        /// Screen pixels that ClickOutside steps away from a corner of the rect on both axes. For
        /// example, a rect whose min is (50, 40) is clicked at (40, 30).
        /// </summary>
        private const float OutsideOffset = 10f;

        public static Task SimulateAreaClick(this GameObject gameObject, int clickCount = 1)
        {
            // Each call builds a fresh TestClicker, so no settings carry over from one click to
            // the next.
            return new TestClicker { ClickCount = clickCount }.SimulateClick(gameObject);
        }

        public static Task SimulateAreaClick(this Component component, int clickCount = 1)
        {
            return component.gameObject.SimulateAreaClick(clickCount);
        }

        public static Task SimulateAreaClick(this Component component, MouseClickType clickType)
        {
            // Only Double maps to two clicks. Every other MouseClickType value counts as a single
            // click.
            return component.gameObject.SimulateAreaClick(clickType == MouseClickType.Double ? 2 : 1);
        }

        public static Task SimulateAreaDoubleClick(this GameObject gameObject)
        {
            return gameObject.SimulateAreaClick(2);
        }

        public static Task SimulateAreaDoubleClick(this Component component)
        {
            return component.gameObject.SimulateAreaClick(2);
        }

        public static Task SimulateLongAreaClick(this Component component)
        {
            // Click count and offset keep TestClicker's defaults; only WaitTime changes.
            return new TestClicker { WaitTime = LongClickTime }.SimulateClick(component);
        }

        public static Task SimulateDoubleClickWithOffset(this Component component, float x, float y)
        {
            return new TestClicker { ClickCount = 2, Offset = new Vector2(x, y) }.SimulateClick(component);
        }

        // Without an offset the object is moved a step to the right.
        public static Task SimulateDrag(this Component component, float x = 100, float y = 0,
            MouseButton button = default)
        {
            // The defaults give a 100-pixel drag along +x with the button enum's zero value.
            return component.SimulateDrag(new Vector2(x, y), button);
        }

        public static Task SimulateDrag(this Component component, Vector2 offset, MouseButton button = default)
        {
            return component.gameObject.SimulateDrag(offset, button);
        }

        public static Task SimulateDrag(this GameObject gameObject, Vector2 offset, MouseButton button = default)
        {
            return new TestDragger(gameObject, offset) { Button = button }.Drag();
        }

        public static Task SimulateDrag(this Component component, Component target, MouseButton button = default)
        {
            return component.gameObject.SimulateDrag(target.gameObject, button);
        }

        public static async Task SimulateDrag(this GameObject gameObject, GameObject target,
            MouseButton button = default)
        {
            // This dragger is built from the object alone, with no offset. Each step is awaited
            // before the next begins, so the move to the target only happens after the drag has
            // started.
            var dragger = new TestDragger(gameObject) { Button = button };
            await dragger.StartDrag();
            await dragger.DragTo(target);
            await dragger.EndDrag();
        }

        // Drags the object until its position in its parent is localPosition.
        public static Task SimulateDragTo(this Component component, Vector2 localPosition)
        {
            Transform transform = component.transform;
            // localPosition is taken in the parent's space; an object with no parent takes it as a
            // world point.
            Vector3 target = transform.parent != null ? transform.parent.TransformPoint(localPosition) : (Vector3)localPosition;
            // The offset is the screen distance from the object's current pivot to the target
            // point. For example, a pivot at screen (200, 100) and a target at (260, 100) give
            // (60, 0).
            Vector2 offset = ToScreen(component.gameObject, target) - ToScreen(component.gameObject, transform.position);
            return component.SimulateDrag(offset);
        }

        public static Task SimulateDragTo(this Vector2 screenFrom, Vector2 screenTo, MouseButton button = default)
        {
            // The dragger starts at screenFrom and moves by the difference, so it ends on
            // screenTo.
            return new TestDragger(screenFrom, screenTo - screenFrom) { Button = button }.Drag();
        }

        public static Task SimulateDragToInWorldCoords(this Vector2 worldFrom, Vector2 worldTo)
        {
            // Both points are projected through the CanvasUtil main canvas, and the drag uses the
            // default button.
            return worldFrom.CanvasToScreen().SimulateDragTo(worldTo.CanvasToScreen());
        }

        // The first T under the component (itself included, inactive ones too) that the predicate accepts.
        public static T Get<T>(this Component component, Func<T, bool> predicate = null)
        {
            // This returns default, which is null for reference types, when nothing matches.
            return component.GetComponentsInChildren<T>(true).FirstOrDefault(c => predicate == null || predicate(c));
        }

        public static List<T> GetAll<T>(this Component component, Func<T, bool> predicate)
        {
            // Unlike Get, the predicate here is required; Where throws on a null one. When nothing
            // matches, the list is empty.
            return component.GetComponentsInChildren<T>(true).Where(predicate).ToList();
        }

        // The first active T under the component.
        public static T GetVisible<T>(this Component component)
        {
            return component.GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        // Clicks a little beside the object's rect, on whatever is there.
        public static async Task ClickOutside(this Component component)
        {
            // The cast inside GetScreenRect requires the object to have a RectTransform.
            Rect rect = GetScreenRect(component.gameObject);
            Vector2 position = rect.min - Vector2.one * OutsideOffset;
            // If the point below-left of the rect falls below zero on either axis, the click moves
            // above-right of it. For example, a min of (5, 200) gives (-5, 190), so the click goes
            // to max + (10, 10).
            if (position.x < 0 || position.y < 0)
            {
                position = rect.max + Vector2.one * OutsideOffset;
            }
            // The press goes to whatever the raycast finds at that point, which may be no object
            // at all.
            GameObject target = MouseSimulation.ObjectAt(position);
            PointerEventData data = MouseSimulation.Press(target, position, MouseButton.Left, 1);
            // Press and release happen one frame apart, and the final wait gives the UI time to
            // react.
            await TestBehaviour.NextFrame();
            MouseSimulation.Release(data, target);
            await TestBehaviour.Wait();
        }

        // Moves the cursor over a point given in the object's own space, or over its centre: it comes over
        // the front-most object there, as a real pointer does (over nothing where nothing lies).
        public static Task MoveMouseToPosition(this Component component, Vector2? localPosition = null)
        {
            // An explicit point is mapped through the object's own transform; otherwise the rect
            // centre is used.
            Vector2 position = localPosition.HasValue
                ? component.GetScreenPosition(localPosition.Value)
                : component.gameObject.GetClickPosition();
            MouseSimulation.MoveOver(MouseSimulation.ObjectAt(position), position);
            return TestBehaviour.Wait();
        }

        public static Task MoveMouseToCenter(this Component component)
        {
            return component.MoveMouseToPosition();
        }

        // The screen position of the centre of the object's rect.
        public static Vector2 GetClickPosition(this GameObject gameObject)
        {
            var rectTransform = gameObject.transform as RectTransform;
            // rect.center is local to the RectTransform, so it is moved into world space before
            // projecting. Objects without a RectTransform fall back to their pivot.
            Vector3 center = rectTransform != null
                ? rectTransform.TransformPoint(rectTransform.rect.center)
                : gameObject.transform.position;
            return ToScreen(gameObject, center);
        }

        // The screen position of a point given in the object's own space.
        public static Vector2 GetScreenPosition(this Component component, Vector2 localPosition)
        {
            return ToScreen(component.gameObject, component.transform.TransformPoint(localPosition));
        }

        // A point of the main canvas' world space on the screen.
        public static Vector2 CanvasToScreen(this Vector2 canvasPosition)
        {
            // The camera comes from CanvasUtil's main canvas, not from any object's own canvas.
            return RectTransformUtility.WorldToScreenPoint(GetCamera(CanvasUtil.Canvas), canvasPosition);
        }

        private static Vector2 ToScreen(GameObject gameObject, Vector3 worldPosition)
        {
            // GetComponentInParent finds the nearest canvas at or above the object. Objects
            // outside any canvas project with Camera.main.
            return RectTransformUtility.WorldToScreenPoint(GetCamera(gameObject.GetComponentInParent<Canvas>()), worldPosition);
        }

        private static Rect GetScreenRect(GameObject gameObject)
        {
            // GetWorldCorners fills exactly four corners.
            var corners = new Vector3[4];
            ((RectTransform)gameObject.transform).GetWorldCorners(corners);
            Vector2 min = ToScreen(gameObject, corners[0]);
            // Both bounds start at a real point. The loop visits that corner again, which changes
            // nothing, and min and max taken per axis keep a rotated rect bounded.
            Vector2 max = min;
            foreach (Vector3 corner in corners)
            {
                Vector2 point = ToScreen(gameObject, corner);
                min = Vector2.Min(min, point);
                max = Vector2.Max(max, point);
            }
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        private static Camera GetCamera(Canvas canvas)
        {
            if (canvas == null)
            {
                return Camera.main;
            }
            Canvas root = canvas.rootCanvas;
            // Overlay canvases are projected with a null camera, as RectTransformUtility expects.
            // Other render modes use the root canvas's world camera.
            return root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
        }
    }
}
