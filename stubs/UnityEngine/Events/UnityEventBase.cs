// Stand-in for the Unity engine: UnityEngine.Events.UnityEventBase.
// Holds the listeners added at run time; Invoke calls them in the order they were added,
// on a copy, so a listener may add or remove listeners while the event runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();

        protected void AddDelegate(Delegate listener)
        {
            if (listener != null)
            {
                _listeners.Add(listener);
            }
        }

        protected void RemoveDelegate(Delegate listener)
        {
            int index = _listeners.LastIndexOf(listener);
            if (index >= 0)
            {
                _listeners.RemoveAt(index);
            }
        }

        protected Delegate[] GetDelegates()
        {
            return _listeners.ToArray();
        }
    }
}
