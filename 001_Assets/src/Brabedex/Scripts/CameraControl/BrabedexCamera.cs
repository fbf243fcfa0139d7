/*
 * Exposes the camera's pre-render and post-render callbacks as events, and lets callers await the
 * next post-render. PostRender queues a completion source. OnPostRender drains the queue,
 * completing each waiting task, and then raises PostRenderEvent.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Brabedex.Scripts.CameraControl
{
    public class BrabedexCamera : CameraBehaviourBase
    {
        public event Action PostRenderEvent;
        public event Action PreRenderEvent;

        /// <summary>
        /// A concurrent queue, so enqueuing from another thread while the render callback drains it
        /// does not corrupt it.
        /// </summary>
        private readonly ConcurrentQueue<TaskCompletionSource<bool>> _tasks = new ConcurrentQueue<TaskCompletionSource<bool>>();
        public Task PostRender()
        {
            var completionSource = new TaskCompletionSource<bool>();
            _tasks.Enqueue(completionSource);
            return completionSource.Task;
        }

        public override void OnPreRender()
        {
            base.OnPreRender();
            PreRenderEvent.Dispatch();
        }

        public override void OnPostRender()
        {
            while (_tasks.TryDequeue(out var completionSource))
            {
                // The awaited task resolves with true; the value carries no information.
                completionSource.SetResult(true);
            }
            PostRenderEvent.Dispatch();
        }
    }
}
