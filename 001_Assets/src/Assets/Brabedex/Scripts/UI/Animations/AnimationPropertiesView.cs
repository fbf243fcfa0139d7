/*
 * Shows the per-property rows of an animation transition in a child AnimationPropertiesListView,
 * and turns vertical scrolling on only when those rows are taller than the viewport.
 * AnimationsPanel gives it the same row list it gives AnimationTransitionsView, and links the two
 * views through their scroll events.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using UnityEngine.UI;
namespace Assets.Brabedex.Scripts.UI.Animations
{
    public class AnimationPropertiesView : SynchronizedScrollView
    {
        private AnimationPropertiesListView _listView;

        protected override void Awake()
        {
            base.Awake();
            _listView = GetComponentInChildren<AnimationPropertiesListView>();
        }

        public ScrollRect ScrollRect => _listView.ScrollRect;
        
        public void Clear()
        {
            _listView.DataSource.Clear();
        }
        
        public void ShowTransition(List<AnimationPropertyListData> data)
        {
            _listView.SilentSetData(new UIWidgets.ObservableList<AnimationPropertyListData>(data));
            // Switching the visibility mode away and back ends on the same setting, but it makes
            // the ScrollRect redo its layout for the new rows.
            _listView.ScrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.Permanent;
            _listView.ScrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
            RefreshScrollRectEnabled();
        }

        private void RefreshScrollRectEnabled()
        {
            if (_listView?.ScrollRect?.content == null)
            {
                return;
            }

            // The comparison is strict: content 500 high in a 300 viewport turns scrolling on,
            // while equal heights of 300 leave it off.
            bool needVertial = _listView.ScrollRect.content.rect.height
                                    > _listView.ScrollRect.viewport.rect.height;
            _listView.ScrollRect.vertical = needVertial;
        }

        protected void OnRectTransformDimensionsChange()
        {
            RefreshScrollRectEnabled();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }
    }
}
