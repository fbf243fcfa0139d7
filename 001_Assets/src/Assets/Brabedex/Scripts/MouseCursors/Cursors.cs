/*
 * Holds the cursor images the app can show and the one cursor currently shown. Each CursorData
 * names a texture under the Cursors resources folder and a hotspot given as a fraction of the
 * texture size; the texture is loaded on first use and kept. Setting Current applies the new
 * cursor as a software cursor, or restores the system cursor when set to null, and does nothing
 * when the same instance is set again, so callers may set it every frame. The cursors are shared
 * static instances, so they are compared by reference.
 */
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.MouseCursors
{
    public static class Cursors
    {
        public class CursorData
        {
            /// <summary>
            /// Resources path prefix; the name is appended, e.g. "Cursors/DragValue".
            /// </summary>
            private const string Path = "Cursors/";

            private Texture2D _texture;
            /// <summary>
            /// Fractions of width and height; multiplied by the texture size they give the pixel
            /// offset SetCursor takes from the texture's top-left corner, e.g. (0.5, 0.5) on a
            /// 32×32 texture gives (16, 16).
            /// </summary>
            private readonly Vector2 _hotspot;
            public readonly string Name;

            /// <summary>
            /// Without a hotspot the click point is the texture's centre.
            /// </summary>
            public CursorData(string name) : this(name, new Vector2(0.5f, 0.5f)) { }

            public CursorData(string name, Vector2 hotspot)
            {
                Name = name;
                _hotspot = hotspot;
            }

            /// <summary>
            /// The texture is loaded only while the field compares equal to null, so later calls
            /// reuse it; ForceSoftware makes Unity draw the cursor itself rather than the hardware
            /// cursor.
            /// </summary>
            internal void Apply()
            {
                if (_texture == null)
                {
                    _texture = Resources.Load<Texture2D>(Path + Name);
                }
                Cursor.SetCursor(_texture, _texture.Size().Multiply(_hotspot), CursorMode.ForceSoftware);
            }
        }

        /// <summary>
        /// One value shared by every CursorItem and HandCursorChanger; the last writer wins.
        /// </summary>
        private static CursorData _current;

        public static CursorData Current
        {
            get
            {
                return _current;
            }
            set
            {
                // Reference comparison, so setting the cursor already shown neither reloads nor
                // reapplies it.
                if (_current != value)
                {
                    _current = value;
                    if (_current != null)
                    {
                        _current.Apply();
                    }
                    else
                    {
                        Reset();
                    }
                }
            }
        }

        /// <summary>
        /// A null texture with CursorMode.Auto brings back the default system cursor.
        /// </summary>
        private static void Reset()
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }

        public static readonly CursorData DragValue = new CursorData("DragValue");
        public static readonly CursorData LockCursor = new CursorData("LockCursor");
        public static readonly CursorData Rotate = new CursorData("RotateCursor");
        public static readonly CursorData MoveHand = new CursorData("MoveHandCursor", new Vector2(0.5f, 0.29f));
        public static readonly CursorData Pipette = new CursorData("Pipette", new Vector2(0.018f, 0.983f));

        /// <summary>
        /// Both arrow states use this hotspot, so the click point stays put when switching between
        /// them.
        /// </summary>
        private static readonly Vector2 PreviewArrowHotspot = new Vector2(0.38f, 0.27f);
        public static readonly CursorData PreviewArrow = new CursorData("PreviewArrowCursor", PreviewArrowHotspot);
        public static readonly CursorData PreviewArrowPressed = new CursorData("PreviewArrowCursorPressed", PreviewArrowHotspot);

        public static readonly CursorData PreviewTouch = new CursorData("PreviewTouchCursor", new Vector2(0.44f, 0.47f));
        public static readonly CursorData PreviewTouchPressed = new CursorData("PreviewTouchCursorPressed", new Vector2(0.47f, 0.47f));
        
        /// <summary>
        /// Resize cursors; ResizerCursorItem orders them horizontal, diagonal right, vertical,
        /// diagonal left by angle.
        /// </summary>
        public static readonly CursorData ResizeDiagonalRight = new CursorData("ResizeHandleIconDiagRightWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData ResizeDiagonalLeft = new CursorData("ResizeHandleIconDiagLeftWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData ResizeVertical = new CursorData("ResizeHandleIconVertWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData ResizeHorizontal = new CursorData("ResizeHandleIconHorWhite", new Vector2(0.5f, 0.5f));

        /// <summary>
        /// Rotation cursors; RotaterCursorItem orders them counter-clockwise starting at Right.
        /// </summary>
        public static readonly CursorData RotateTop = new CursorData("RotateHandleIconTopWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData RotateBottom = new CursorData("RotateHandleIconBottomWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData RotateLeft = new CursorData("RotateHandleIconLeftWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData RotateRight = new CursorData("RotateHandleIconRightWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData RotateRightBottom = new CursorData("RotateHandleIconBottomRightWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData RotateRightTop = new CursorData("RotateHandleIconTopRightWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData RotateLeftBottom = new CursorData("RotateHandleIconBottomLeftWhite", new Vector2(0.5f, 0.5f));
        public static readonly CursorData RotateLeftTop = new CursorData("RotateHandleIconTopLeftWhite", new Vector2(0.5f, 0.5f));

        /// <summary>
        /// A hotspot of (0, 0) puts the click point at the texture's top-left corner.
        /// </summary>
        public static readonly CursorData CreateRectangle = new CursorData("CreateRectangleCursor", new Vector2(0f, 0f));
        public static readonly CursorData CreateText = new CursorData("CreateTextCursor", new Vector2(0f, 0f));


        public static readonly CursorData Hand = new CursorData("HandCursor", new Vector2(0.5f, 0.2f));
    }
}
