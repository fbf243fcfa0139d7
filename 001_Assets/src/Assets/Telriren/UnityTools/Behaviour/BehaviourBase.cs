/*
 * Base for the project's components. The engine's lifecycle messages are declared virtual, so
 * subclasses override them and call base. Frame helpers await the shared NextFrameCaller instance:
 * Frames chains single frames, and CallLater runs an action one frame later without the caller
 * awaiting. The child and sibling lookups forward to ComponentExtensions with this component.
 */
using System;
using System.Threading.Tasks;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Telriren.UnityTools.Behaviour
{
    public abstract class BehaviourBase : MonoBehaviour
    {
        public virtual bool IsVisible
        {
            // activeSelf ignores parents, so an object reports visible even while an inactive
            // parent keeps it hidden.
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void OnDestroy()
        {
        }

        protected Task NextFrame()
        {
            return NextFrameCaller.Instance.NextFrame();
        }

        protected async Task Frames(int count)
        {
            // A count of zero or less returns at once.
            for (var i = 0; i < count; i++)
            {
                await NextFrame();
            }
        }

        protected async void CallLater(Action action)
        {
            // The caller has already returned by the time the action runs, and an exception it
            // throws does not reach the caller.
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
