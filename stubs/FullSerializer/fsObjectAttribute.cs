// Stands in for the FullSerializer library (not served by any registry): [fsObject] marks a
// serialized class; the project gives it no options, so the class is serialized as any other.
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class fsObjectAttribute : Attribute
    {
    }
}
