/*
 * Gives a class or struct its type name for JSON; Inherited is false, so each subclass needs its
 * own attribute.
 */
using System;

namespace Assets.Brabedex.Scripts.Serialization.Json
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class JsonTypeNameAttribute : Attribute
    {
        public readonly string Name;

        public JsonTypeNameAttribute(string name)
        {
            Name = name;
        }
    }
}
