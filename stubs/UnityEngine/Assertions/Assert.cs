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

        public static void IsFalse(bool condition) => IsFalse(condition, null);

        public static void IsFalse(bool condition, string message)
        {
            if (condition)
            {
                Fail("Assertion failed. Value was True", message);
            }
        }

        public static void IsNull(object value) => IsNull(value, null);

        public static void IsNull(object value, string message)
        {
            if (!(value == null || value is Object o && o == null))
            {
                Fail("Assertion failed. Value was not Null", message);
            }
        }

        public static void IsNotNull(object value) => IsNotNull(value, null);

        public static void IsNotNull(object value, string message)
        {
            if (value == null || value is Object o && o == null)
            {
                Fail("Assertion failed. Value was Null", message);
            }
        }

        public static void AreEqual<T>(T expected, T actual) => AreEqual(expected, actual, null);

        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!Equals(expected, actual))
            {
                Fail("Assertion failure. Values are not equal.\nExpected: " + expected + " == " + actual, message);
            }
        }

        public static void AreNotEqual<T>(T expected, T actual) => AreNotEqual(expected, actual, null);

        public static void AreNotEqual<T>(T expected, T actual, string message)
        {
            if (Equals(expected, actual))
            {
                Fail("Assertion failure. Values are equal.\nExpected: " + expected + " != " + actual, message);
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
