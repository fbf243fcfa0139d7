using System;
using System.Threading.Tasks;

namespace Externals.Mokus.UnityUtils.Threading
{
    // A quick action in the shape of a cancelable task: it runs at once and can't be stopped.
    public class FakeCancelableTask : ICancelableTask
    {
        private readonly Action _action;

        public FakeCancelableTask(Action action)
        {
            _action = action;
        }

        public Task Run()
        {
            _action();
            return Task.CompletedTask;
        }

        public void Cancel()
        {
        }
    }
}
