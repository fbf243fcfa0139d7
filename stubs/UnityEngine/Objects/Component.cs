// Stand-in for the Unity engine: UnityEngine.Component, a part attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject OwnerObject;
        internal bool Awoken;
        internal bool LiveEnabled;

        public GameObject gameObject => OwnerObject;

        public Transform transform => OwnerObject?.transform;

        public override string name
        {
            get => OwnerObject != null ? OwnerObject.name : base.name;
            set
            {
                if (OwnerObject != null)
                {
                    OwnerObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public void GetComponentsInChildren<T>(List<T> results) => gameObject.GetComponentsInChildren(results);

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => gameObject.GetComponentsInChildren(includeInactive, result);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();


        // Whether the component counts as enabled for the lifecycle (Behaviours override it).
        internal virtual bool IsEnabledForLifecycle => true;

        internal override void DestroyNow()
        {
            if (WasDestroyed)
            {
                return;
            }
            if (OwnerObject != null && !OwnerObject.WasDestroyed && this is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Lifecycle.Teardown(this);
            OwnerObject?.ComponentList.Remove(this);
            base.DestroyNow();
        }
    }
}
