/*
 * Attribute naming the Resources path that a singleton type loads from, and whether the loaded
 * object is cached. Of reads it from a type.
 */
using System;

namespace Assets.Telriren.UnityUtils.Architecture
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ResourcesPathAttribute : Attribute
    {
        public string Path { get; }

        public bool Cache { get; }

        public ResourcesPathAttribute(string path, bool cache = true)
        {
            Path = path;
            Cache = cache;
        }

        public static ResourcesPathAttribute Of(Type type)
        {
            // Returns null when the type has no attribute. With Inherited = false, a subclass does
            // not get its base class's path.
            return (ResourcesPathAttribute) GetCustomAttribute(type, typeof(ResourcesPathAttribute));
        }
    }
}
