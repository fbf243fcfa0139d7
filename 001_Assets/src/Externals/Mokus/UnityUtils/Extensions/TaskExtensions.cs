using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Externals.Mokus.UnityUtils.Extensions
{
    public static class TaskExtensions
    {
        // Awaits the task and logs what it throws, then passes it on to a caller that catches it.
        public static async Task LogExceptions(this Task task)
        {
            try
            {
                await task;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                throw;
            }
        }

        // Awaits the task and logs what it throws; a failed task gives the default result.
        public static async Task<T> LogExceptions<T>(this Task<T> task)
        {
            try
            {
                return await task;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return default;
            }
        }
    }
}
