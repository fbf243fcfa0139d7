/*
 * Thrown by failing test asserts, carrying the assert's message.
 */
using System;

namespace Assets.Externals.Telriren.UnityUtils.Testing.Exceptions
{
    public class TestException : Exception
    {
        public TestException(string message) : base(message)
        {
        }
    }
}
