// Stand-in for the Unity engine: UnityEngine.Assertions.Assert. A failed assertion throws
// AssertionException (Unity's default outside the editor is to log it; raiseExceptions says which).
using System;

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions = true;

        private static void Fail(string message, string userMessage)
        {
            string text = userMessage == null ? message : message + "\n" + userMessage;
            if (raiseExceptions)
            {
                throw new AssertionException(text, userMessage);
            }
            Debug.LogAssertion(text);
        }

        public static void IsTrue(bool condition) => IsTrue(condition, null);

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                Fail("Assertion failed. Value was False", message);
            }
        }
    }

    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage)
            : base(message)
        {
            UserMessage = userMessage;
        }

        public string UserMessage { get; }
    }
}
