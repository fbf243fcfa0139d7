using System;
using System.Threading.Tasks;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Events.Listeners;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Telriren.UnityUtils.UI
{
    public class RectTransformBehaviour : UIBehaviour
    {
        private RectTransform _rectTransform;
        private bool _isInitialized;

        public RectTransform RectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    _rectTransform = (RectTransform) transform;
                }

                return _rectTransform;
            }
        }

        public virtual bool IsVisible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public void Initialize()
        {
            if (_isInitialized)
            {
                return;
            }

            _isInitialized = true;
            DoInitialize();
        }

        protected virtual void DoInitialize()
        {
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            (this as IRectTransformDimensionChange)?.OnRectTransformDimensionChange();
        }

        protected Task NextFrame()
        {
            return NextFrameCaller.Instance.NextFrame();
        }

        protected async void CallLater(Action action)
        {
            await NextFrame();
            action();
        }

        // The first T on a sibling of this object or among the siblings' children.
        protected T GetComponentInSibling<T>(bool includeInactive = true)
        {
            foreach (Transform sibling in transform.parent)
            {
                if (sibling != transform)
                {
                    T component = sibling.GetComponentInChildren<T>(includeInactive);
                    if (component != null)
                    {
                        return component;
                    }
                }
            }

            return default(T);
        }
    }
}
