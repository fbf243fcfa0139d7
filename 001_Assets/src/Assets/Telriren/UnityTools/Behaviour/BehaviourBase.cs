using System;
using System.Threading.Tasks;
using Assets.Telriren.UnityUtils.Architecture;
using UnityEngine;

namespace Assets.Telriren.UnityTools.Behaviour
{
    public abstract class BehaviourBase : MonoBehaviour
    {
        public virtual bool IsVisible
        {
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
