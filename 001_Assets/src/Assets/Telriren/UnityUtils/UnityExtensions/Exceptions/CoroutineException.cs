using System;

namespace Assets.Telriren.UnityUtils.UnityExtensions.Exceptions
{
    // A coroutine could not be started, e.g. on an object that is not active.
    public class CoroutineException : Exception
    {
    }
}
