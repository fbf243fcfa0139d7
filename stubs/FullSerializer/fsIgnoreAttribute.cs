// Stands in for the FullSerializer library (not served by any registry): [fsIgnore] keeps a field
// or property out of the JSON.
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsIgnoreAttribute : Attribute
    {
    }
}
