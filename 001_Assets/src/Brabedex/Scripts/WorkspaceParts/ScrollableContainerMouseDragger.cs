/*
 * Mouse dragger that finds the ScrollableContainer above it and the Canvas on its own object in
 * Awake. Starting and ending a drag behave as in MouseDragger.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Scrolling;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class ScrollableContainerMouseDragger : MouseDragger
    {
        private ScrollableContainer _container;
        private Canvas _canvas;

        protected override void Awake()
        {
            base.Awake();
            _container = GetComponentInParent<ScrollableContainer>();
            _canvas = GetComponent<Canvas>();
        }

        protected override void OnStartDrag()
        {
            base.OnStartDrag();
        }

        protected override void OnEndDrag()
        {
            base.OnEndDrag();
        }
    }
}
