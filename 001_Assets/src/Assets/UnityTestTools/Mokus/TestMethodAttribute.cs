/*
 * Marks a method as a test, at most once per method.
 */
using System;

namespace Assets.UnityTestTools.Mokus
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class TestMethodAttribute : Attribute
    {
    }
}
