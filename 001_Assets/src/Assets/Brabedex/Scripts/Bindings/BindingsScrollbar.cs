/*
 * Keeps a Unity Scrollbar in step with the ruller over the extent of a shown item along one axis.
 * Show takes the item's bounds, pads them and syncs. Scrollbar moves map linearly onto
 * RullerPosition, and ruller change events map back into the scrollbar value.
 */
using System.Linq;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Bindings
{
    [RequireComponent(typeof(Scrollbar))]
    public class BindingsScrollbar : RectTransformBehaviour
    {
        private const float Offset = 10;


        private Scrollbar _scrollbar;
        private BindingsRuller _ruller;
        private BindingBounds _bounds;

        private void Awake()
        {
            _scrollbar = GetComponent<Scrollbar>();
            _scrollbar.onValueChanged.AddListener(OnScrollbarChange);
            _ruller = transform.parent.GetComponent<BindingsRuller>("BindingsRuller");
            _ruller.RullerPositionChangeEvent += OnRullerChange;
            
        }

        private float ViewWidth
        {
            // Rect width in pixels converted to ruller units at 2.5 pixels per unit.
            get { return RectTransform.rect.width/2.5f; }
        }


        public void Show(Rectangle item, Axis axis)
        {
            _bounds = BindingUtil.GetBounds(item, axis);
            // Pads the bounds by 10 units before the item and 20 after it.
            _bounds.Min -= Offset;
            _bounds.Max += 20;
            SyncToRuller();
        }

        private void OnScrollbarChange(float value)
        {
            // Example: Min -10, Width 500 and ViewWidth 200 give a range of 300, so value 0.5 sets
            // position 140.
            float scale = _bounds.Min + Mathf.Max(0f, _bounds.Width - ViewWidth)*value;
            _ruller.RullerPosition = scale;
        }

        void OnRullerChange(BindingsRuller ruller)
        {
            SyncToRuller();
        }

        private void SyncToRuller()
        {
            var range = _bounds.Width - ViewWidth;
            // Without a scrollable range the value is 0, which also avoids dividing by zero.
            var scrollbarValue = range > 0f ? (_ruller.RullerPosition - _bounds.Min)/range : 0f;
            _scrollbar.value = scrollbarValue;
        }
    }
}
