/*
 * Instance members are looked up by name on the object's runtime type, public or not, with a
 * property taking priority over a field of the same name.
 */
using System;
using System.Reflection;

namespace Assets.Telriren.UnityUtils.Utils
{
    // Reads and writes a property or field of an object by its name.
    public static class ReflectUtil
    {
        /// <summary>
        /// No static members are matched, and private members declared on base classes aren't found
        /// through a derived type.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object GetValue(object target, string name)
        {
            var property = target.GetType().GetProperty(name, Flags);
            if (property != null)
            {
                // The null index argument means only non-indexed properties are read.
                return property.GetValue(target, null);
            }
            return GetField(target, name).GetValue(target);
        }

        public static void SetValue(object target, string name, object value)
        {
            var property = target.GetType().GetProperty(name, Flags);
            if (property != null)
            {
                // A property without a setter makes SetValue throw instead of falling back to a
                // field.
                property.SetValue(target, value, null);
                return;
            }
            GetField(target, name).SetValue(target, value);
        }

        private static FieldInfo GetField(object target, string name)
        {
            var field = target.GetType().GetField(name, Flags);
            if (field == null)
            {
                // Reading or writing a name that is neither a property nor a field fails here with
                // the type's full name.
                throw new MissingMemberException(target.GetType().FullName, name);
            }
            return field;
        }
    }
}
