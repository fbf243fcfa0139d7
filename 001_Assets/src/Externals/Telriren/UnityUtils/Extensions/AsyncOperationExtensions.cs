/*
 * Having GetAwaiter as an extension lets "await operation" compile. The awaiter comes from a
 * TaskCompletionSource that the operation's completed event fills in.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

namespace Externals.Telriren.UnityUtils.Extensions
{
    public static class AsyncOperationExtensions
    {
        // Lets an engine operation (a scene load, a web request) be awaited.
        public static TaskAwaiter GetAwaiter(this AsyncOperation operation)
        {
            var completion = new TaskCompletionSource<bool>();
            // An operation that is already done completes the task at once, without waiting on its
            // event.
            if (operation.isDone)
            {
                completion.SetResult(true);
            }
            else
            {
                operation.completed += o => completion.TrySetResult(true);
            }
            // The bool task is awaited as a plain Task, so the await yields no value.
            return ((Task)completion.Task).GetAwaiter();
        }
    }
}
