// Stands in for the FullSerializer library (not served by any registry): fsReflectionUtility finds
// the constructed form of a generic interface that a type implements.
using System;
using System.Linq;

namespace FullSerializer.Internal
{
    public static class fsReflectionUtility
    {
        // For example (Dictionary<string, int>, IDictionary<,>) gives IDictionary<string, int>; null
        // when the type doesn't implement the interface.
        public static Type GetInterface(Type type, Type genericInterface)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == genericInterface)
                return type;
            return type.GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericInterface);
        }
    }
}
