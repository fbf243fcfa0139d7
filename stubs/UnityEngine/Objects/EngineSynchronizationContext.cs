// Stand-in for the Unity engine: the main thread's SynchronizationContext. Work posted to it (await
// continuations) runs on the main thread at the next EngineLoop.Step.
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Posted callbacks wait in a locked queue, and RunPending runs only as many as were queued
    /// when it began, so any work they post waits for the next run.
    /// </summary>
    internal sealed class EngineSynchronizationContext : SynchronizationContext
    {
        private readonly Queue<KeyValuePair<SendOrPostCallback, object>> _pending = new Queue<KeyValuePair<SendOrPostCallback, object>>();
        internal Thread MainThread;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_pending)
            {
                _pending.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == MainThread)
            {
                d(state);
                return;
            }
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                Post(s =>
                {
                    d(s);
                    done.Set();
                }, state);
                done.WaitOne();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        internal void RunPending()
        {
            int count;
            lock (_pending)
            {
                count = _pending.Count;
            }
            for (int i = 0; i < count; i++)
            {
                KeyValuePair<SendOrPostCallback, object> work;
                lock (_pending)
                {
                    work = _pending.Dequeue();
                }
                try
                {
                    work.Key(work.Value);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
