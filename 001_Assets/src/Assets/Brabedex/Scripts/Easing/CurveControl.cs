/*
 * A control point of the easing curve: dragging it reshapes the curve of its popup.
 */
using Assets.Brabedex.Scripts.UI.DragAndDrop;

namespace Assets.Brabedex.Scripts.Easing
{
    public class CurveControl : DragAndDropper
    {
        private EasingPopup _popup;

        protected override void Awake()
        {
            base.Awake();
            _popup = GetComponentInParent<EasingPopup>();
        }

        protected override void OnDrag()
        {
            base.OnDrag();
            _popup.OnCurveChange();
        }
    }
}
