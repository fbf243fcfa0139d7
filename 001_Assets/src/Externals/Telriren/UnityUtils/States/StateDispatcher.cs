/*
 * Setting State to a value that Equals the current one does nothing. Only a real change is stored,
 * and then StateChangeEvent is raised with the new value.
 */
using System;

namespace Externals.Telriren.UnityUtils.States
{
    // A state value that tells its listeners when it changes.
    public class StateDispatcher<T>
    {
        private T _state;

        public StateDispatcher(T state)
        {
            _state = state;
        }

        public event Action<T> StateChangeEvent;

        public T State
        {
            get { return _state; }
            set
            {
                // The static Equals handles null on either side, so a null state compares without
                // throwing.
                if (!Equals(_state, value))
                {
                    _state = value;
                    StateChangeEvent?.Invoke(value);
                }
            }
        }
    }
}
