/*
 * Shows the timeline side of an animation transition. It uses a child PropertyTransitionsListView
 * that holds the same rows as AnimationPropertiesView, and a horizontal ScrollRect found by the
 * name TweensScrollRect. AnimationsPanel drives it and calls ResetPosition whenever the shown
 * transition changes.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Collections.Generic;
namespace Assets.Brabedex.Scripts.UI.Animations
{
    public class AnimationTransitionsView : SynchronizedScrollView, IPointerDownHandler
    {

        public void OnPointerDown(PointerEventData eventData)
        {
            print("down");
        }

        private ToArtboardItemAction _currentItemAction;
        private ScrollRect _horizontalScrollRect;
        private PropertyTransitionsListView _listView;

        protected override void Awake()
        {
            base.Awake();
            _listView = GetComponentInChildren<PropertyTransitionsListView>();
            _horizontalScrollRect = this.GetComponentInChildren<ScrollRect>("TweensScrollRect");
        }

        public void Clear()
        {
            _listView.Clear();
        }

        public void ShowTransition(List<AnimationPropertyListData> data)
        {
            _listView.SilentSetData(new UIWidgets.ObservableList<AnimationPropertyListData>(data));
        }

        public void ResetPosition()
        {
            // Zero is the left end of Unity's normalized horizontal scroll position, so the
            // timeline goes back to its start.
            _horizontalScrollRect.horizontalNormalizedPosition = 0;
        }
    }
}
