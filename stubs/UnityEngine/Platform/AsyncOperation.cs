// Stand-in for the Unity engine: UnityEngine.AsyncOperation. An operation that an
// engine part starts completes at a later EngineLoop.Step (scene loads: the next step); `completed`
// is raised on the main thread during that step.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;
        private readonly Func<bool> _isFinished;

        // An operation that finishes in the first step in which isFinished answers true.
        internal AsyncOperation(Func<bool> isFinished)
        {
            _isFinished = isFinished;
            EngineLoop.Track(this);
        }

        public bool isDone { get; private set; }

        public float progress => isDone ? 1f : Progress;

        internal virtual float Progress => 0f;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        internal bool TryComplete()
        {
            if (isDone)
            {
                return true;
            }
            if (_isFinished != null && !_isFinished())
            {
                return false;
            }
            Complete();
            return true;
        }

        internal virtual void OnFinishing()
        {
        }

        internal void Complete()
        {
            if (isDone)
            {
                return;
            }
            OnFinishing();
            isDone = true;
            Action<AsyncOperation> handlers = _completed;
            _completed = null;
            handlers?.Invoke(this);
        }
    }
}
