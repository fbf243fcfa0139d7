/*
 * Tasks are taken one at a time and each is awaited before the next, so Run ends when the queue is
 * empty or cancelled. _current points at the running task so Cancel can stop it. Once cancelled,
 * the queue stays cancelled: a later Run starts nothing, and tasks queued afterwards are left in
 * place.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Externals.Mokus.UnityUtils.Threading
{
    // Runs its tasks one after another; cancelling stops the running one and drops the rest.
    public class CancelableQueue : ICancelableTask
    {
        private readonly Queue<ICancelableTask> _tasks = new Queue<ICancelableTask>();
        private ICancelableTask _current;
        private bool _isCancelled;

        public void Enqueue(ICancelableTask task)
        {
            _tasks.Enqueue(task);
        }

        public async Task Run()
        {
            while (!_isCancelled && _tasks.Count > 0)
            {
                _current = _tasks.Dequeue();
                await _current.Run();
            }
            _current = null;
        }

        public void Cancel()
        {
            _isCancelled = true;
            _current?.Cancel();
        }
    }
}
