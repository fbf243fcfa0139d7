/*
 * Attribute that can mark a single test method.
 */
using System;

namespace Assets.Brabedex.Testing
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class OldArtboardSizeAttribute : Attribute
    {
    }
}
