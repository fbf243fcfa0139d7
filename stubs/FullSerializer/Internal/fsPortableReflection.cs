// Stands in for the FullSerializer library (not served by any registry): fsPortableReflection finds
// a method by name in a type or the types it derives from.
using System;
using System.Reflection;

namespace FullSerializer.Internal
{
    public static class fsPortableReflection
    {
        public static MethodInfo GetFlattenedMethod(Type type, string methodName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                                       | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; type != null; type = type.BaseType)
            {
                foreach (var method in type.GetMethods(flags))
                {
                    if (method.Name == methodName)
                        return method;
                }
            }

            return null;
        }
    }
}
