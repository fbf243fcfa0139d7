/*
 * An event that can be awaited: Await gives a task that completes at the next Dispatch.
 */
using System.Threading.Tasks;

namespace Assets.Telriren.UnityUtils.Events
{
    public class AwaitableEvent
    {
        private TaskCompletionSource<bool> _completion = new TaskCompletionSource<bool>();

        public Task Await()
        {
            return _completion.Task;
        }

        public void Dispatch()
        {
            var completion = _completion;
            _completion = new TaskCompletionSource<bool>();
            completion.SetResult(true);
        }
    }
}
