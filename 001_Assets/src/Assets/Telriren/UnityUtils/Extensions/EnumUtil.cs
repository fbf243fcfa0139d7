using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Assets.Telriren.UnityUtils.Extensions
{
    public static class EnumUtil
    {
        // The value of the static field of the type that is named like the enum value.
        public static object GetStaticField(this Enum value, Type type)
        {
            return type.GetField(value.ToString(), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        public static List<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }
    }
}
