/*
 * Lets any thread queue actions for the thread that runs Update. Execute adds each action to one
 * static concurrent queue that all instances share, and Update empties it, so nothing runs until
 * an active MainThread updates.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Threading
{
    // Runs actions posted from any thread in the next Update of the main thread.
    public class MainThread : MonoBehaviour
    {
        private static readonly ConcurrentQueue<Action> Actions = new ConcurrentQueue<Action>();

        public static void Execute(Action action)
        {
            Actions.Enqueue(action);
        }

        /// <summary>
        /// The returned task gets the function's result, or its exception, when Update runs it.
        /// </summary>
        public static Task<T> ExecuteTask<T>(Func<T> function)
        {
            var completion = new TaskCompletionSource<T>();
            Execute(() =>
            {
                try
                {
                    completion.SetResult(function());
                }
                catch (Exception e)
                {
                    completion.SetException(e);
                }
            });
            return completion.Task;
        }

        private void Update()
        {
            Action action;
            while (Actions.TryDequeue(out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // Logging the exception instead of rethrowing it lets the rest of the queue
                    // run.
                    Debug.LogException(e);
                }
            }
        }
    }
}
