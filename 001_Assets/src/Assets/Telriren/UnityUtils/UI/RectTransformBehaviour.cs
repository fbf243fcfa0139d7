/*
 * Base for UI components: it caches its RectTransform, runs setup once through Initialize,
 * forwards size changes to subclasses that implement IRectTransformDimensionChange, and offers
 * next-frame helpers. Subclasses put their setup in DoInitialize. They call Initialize from Awake
 * and from any member that may be used earlier, as NumericStepper.Value does.
 */
using System;
using System.Threading.Tasks;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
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
                    // The cast throws if the object has no RectTransform.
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

            // The flag is set before DoInitialize, so a call to Initialize from inside it returns
            // at once instead of running setup twice.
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

        /// <summary>
        /// Runs the action after the task from NextFrame completes. Callers get no task back, so
        /// they can neither wait for the action nor catch its exceptions.
        /// </summary>
        protected async void CallLater(Action action)
        {
            await NextFrame();
            action();
        }

        // The component helpers of ComponentExtensions, callable without "this." in subclasses.
        protected T GetComponent<T>(string childName)
        {
            return ComponentExtensions.GetComponent<T>(this, childName);
        }

        protected T GetComponentInChildren<T>(string childName, bool includeInactive = false)
        {
            return ComponentExtensions.GetComponentInChildren<T>(this, childName, includeInactive);
        }

        protected T GetComponentInSibling<T>(bool includeInactive = true)
        {
            return ComponentExtensions.GetComponentInSibling<T>(this, includeInactive);
        }
    }
}
