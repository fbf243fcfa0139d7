using System;
using System.Threading.Tasks;

namespace Assets.Telriren.UnityUtils.Threading
{
    public static class TaskUtil
    {
        // Completes once the condition holds; it is checked again each time the caller's context runs.
        public static async Task WaitUntil(Func<bool> condition)
        {
            while (!condition())
            {
                await Task.Yield();
            }
        }
    }
}
