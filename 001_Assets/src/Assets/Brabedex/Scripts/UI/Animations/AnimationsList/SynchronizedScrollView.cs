/*
 * Reports scroll movement of the ListViewBase found in its children through ScrollEvent, and takes
 * positions from outside through SetScrollValue. Awake throws when there is no ListViewBase child.
 */
using System;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
    public abstract class SynchronizedScrollView : BehaviourBase
    {
        public event Action<Vector2> ScrollEvent;
        private ScrollRect _scrollRect;

        protected override void Awake()
        {
            base.Awake();
            ListView = GetComponentInChildren<ListViewBase>();
            if (ListView == null)
                throw new Exception("No ListViewBase in children: " + transform.GetFullPath());

            _scrollRect = ListView.GetScrollRect();
            _scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        }

        public void SetScrollValue(Vector2 value)
        {
            // Only the vertical position is applied; the horizontal position stays under this
            // list's control.
            _scrollRect.verticalNormalizedPosition = value.y;
        }

        private void OnScrollValueChanged(Vector2 position)
        {
            ScrollEvent.Dispatch(position);
        }

        public ListViewBase ListView { get; private set; }
    }
}
