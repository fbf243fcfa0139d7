/*
 * Helpers for calling delegates that may be null. Each Dispatch overload invokes the action only
 * when it is set, so a delegate field with no subscribers can be raised without a check at the
 * call site. IsNullOrTrue counts a missing predicate as passing.
 */
using System;

namespace Assets.Telriren.UnityTools.UnityExtensions
{
    public static class ActionExtensions
    {
        public static void Dispatch(this Action action)
        {
            // The delegate arrives as a parameter, so the null check and the call see the same
            // reference even if the caller's field is cleared in between.
            if (action != null)
            {
                action();
            }
        }

        public static void Dispatch<T>(this Action<T> action, T value)
        {
            if (action != null)
            {
                action(value);
            }
        }

        // True when there is no predicate to ask.
        public static bool IsNullOrTrue<T>(this Predicate<T> predicate, T value)
        {
            return predicate == null || predicate(value);
        }

        public static void Dispatch<T1, T2>(this Action<T1, T2> action, T1 value1, T2 value2)
        {
            if (action != null)
            {
                action(value1, value2);
            }
        }
    }
}
