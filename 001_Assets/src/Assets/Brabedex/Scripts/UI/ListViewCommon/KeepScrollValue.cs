/*
 * Saves a ScrollRect's normalized scroll position when constructed and restores it on Dispose, so
 * a using block can rebuild content without the view jumping.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.ListViewCommon
{
    public struct KeepScrollValue : IDisposable
    {
        private readonly ScrollRect _scroll;
        private readonly Vector2 _scrollValue;
        public KeepScrollValue(ScrollRect scroll)
        {
            _scroll = scroll;
            _scrollValue = scroll.normalizedPosition;
        }
    
        public void Dispose()
        {
            // Only enabled axes are written back: a vertical-only list captured at 0.25 returns to
            // a verticalNormalizedPosition of 0.25, and its x is left alone.
            if (_scroll.horizontal)
            {
                _scroll.horizontalNormalizedPosition = _scrollValue.x;
            }
            if (_scroll.vertical)
            {
                _scroll.verticalNormalizedPosition = _scrollValue.y;
            }
        }
    }
}
