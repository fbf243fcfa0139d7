/*
 * Mirrors the scroll position between this object's ScrollRect and ScrollRectToSync. Each side's
 * onValueChanged copies the normalized position to the other on the axes the receiving rect
 * scrolls. With IsSyncBack off, the link only runs from this rect to the other. Disabling the
 * component stops both directions, and Awake throws when ScrollRectToSync is not set.
 */
using System;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
    public class SynchronizedScrollRect : BehaviourBase
    {
        private ScrollRect _scrollRect;
        public bool IsSyncBack = true;
        public ScrollRect ScrollRectToSync;

        protected override void Awake()
        {
            base.Awake();
            if (ScrollRectToSync == null)
                throw new Exception("ScrollRectToSync is not set in " + transform.GetFullPath());

            _scrollRect = GetComponent<ScrollRect>();
            _scrollRect.onValueChanged.AddListener(OnValueChanged);

            ScrollRectToSync.onValueChanged.AddListener(OnSyncedChange);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (ScrollRectToSync != null)
                ScrollRectToSync.onValueChanged.RemoveListener(OnSyncedChange);
        }

        private void OnSyncedChange(Vector2 value)
        {
            if (!enabled)
                return;

            if (IsSyncBack)
            {
                // Only axes the receiving rect scrolls are written, so a vertical-only list
                // ignores horizontal movement of the other.
                if (_scrollRect.horizontal)
                    _scrollRect.horizontalNormalizedPosition = value.x;
                if (_scrollRect.vertical)
                    _scrollRect.verticalNormalizedPosition = value.y;
            }
        }

        private void OnValueChanged(Vector2 value)
        {
            if (!enabled)
                return;

            // The same axis check applies in this direction, whatever IsSyncBack is set to.
            if (ScrollRectToSync.horizontal)
                ScrollRectToSync.horizontalNormalizedPosition = value.x;
            if (ScrollRectToSync.vertical)
                ScrollRectToSync.verticalNormalizedPosition = value.y;
        }
    }
}
