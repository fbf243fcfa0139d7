/*
 * Stand-in for geniikw.DataRenderer2D's UILine, a UI graphic that draws a bezier line through the
 * points of its spline with a sprite. There is no rendering here: it holds the spline and the
 * sprite, and marks itself dirty as a graphic does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace geniikw.DataRenderer2D
{
    public class UILine : MaskableGraphic
    {
        public Spline line = new Spline();

        private Sprite _sprite;

        public Sprite sprite
        {
            get { return _sprite; }
            set
            {
                _sprite = value;
                SetVerticesDirty();
            }
        }
    }
}
