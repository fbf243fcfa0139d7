// Stands in for the FullSerializer library (not served by any registry): [fsProperty] puts a
// non-public field or property into the JSON, optionally under another name or through a converter
// of its own.
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute
    {
        public string Name;
        public Type Converter;
    }
}
