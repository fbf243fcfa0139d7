// Stands in for the FullSerializer library (not served by any registry): fsMember, one field or
// property that fsReflectedConverter writes. A type's members are its public fields, its public
// properties with a public getter and setter, and its other fields and properties marked
// [fsProperty] (or fields marked [SerializeField]), base class members first; [fsIgnore] and
// [NonSerialized] keep a member out.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace FullSerializer.Internal
{
    internal class fsMember
    {
        private const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public
                                                      | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, List<fsMember>> MembersByType = new Dictionary<Type, List<fsMember>>();

        private readonly FieldInfo _field;
        private readonly MethodInfo _getter;
        private readonly MethodInfo _setter;

        public readonly MemberInfo Info;
        public readonly Type StorageType;
        public readonly string JsonName;
        public readonly Type ConverterType;

        private fsMember(MemberInfo info, Type storageType)
        {
            Info = info;
            StorageType = storageType;
            var property = (fsPropertyAttribute) Attribute.GetCustomAttribute(info, typeof(fsPropertyAttribute));
            JsonName = property?.Name;
            ConverterType = property?.Converter;
        }

        private fsMember(FieldInfo field) : this(field, field.FieldType)
        {
            _field = field;
        }

        private fsMember(PropertyInfo property) : this(property, property.PropertyType)
        {
            _getter = property.GetGetMethod(true);
            _setter = property.GetSetMethod(true);
        }

        public object Read(object instance)
        {
            return _field != null ? _field.GetValue(instance) : _getter.Invoke(instance, null);
        }

        public void Write(object instance, object value)
        {
            if (_field != null)
                _field.SetValue(instance, value);
            else
                _setter.Invoke(instance, new[] { value });
        }

        public static List<fsMember> Get(Type type)
        {
            lock (MembersByType)
            {
                if (!MembersByType.TryGetValue(type, out List<fsMember> members))
                {
                    members = Collect(type);
                    MembersByType[type] = members;
                }

                return members;
            }
        }

        /// <summary>
        /// Members are chosen here by fixed rules, not through fsConfig. Every public property with
        /// a public getter and setter counts, whether or not it has a backing field, whereas the
        /// library by default writes only auto-properties (fsConfig.SerializeNonAutoProperties).
        /// </summary>
        private static List<fsMember> Collect(Type type)
        {
            var hierarchy = new List<Type>();
            for (Type t = type; t != null; t = t.BaseType)
                hierarchy.Insert(0, t);

            var members = new List<fsMember>();
            var names = new HashSet<string>();
            foreach (Type t in hierarchy)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredInstance))
                {
                    if (!IsIgnored(field) && !field.IsNotSerialized
                        && (field.IsPublic || IsMarked(field) || IsSerializeField(field))
                        && names.Add(field.Name))
                        members.Add(new fsMember(field));
                }

                foreach (PropertyInfo property in t.GetProperties(DeclaredInstance))
                {
                    MethodInfo getter = property.GetGetMethod(true);
                    MethodInfo setter = property.GetSetMethod(true);
                    if (getter != null && setter != null && property.GetIndexParameters().Length == 0
                        && !IsIgnored(property)
                        && (getter.IsPublic && setter.IsPublic || IsMarked(property))
                        && names.Add(property.Name))
                        members.Add(new fsMember(property));
                }
            }

            return members;
        }

        private static bool IsIgnored(MemberInfo member)
        {
            return Attribute.IsDefined(member, typeof(fsIgnoreAttribute));
        }

        private static bool IsMarked(MemberInfo member)
        {
            return Attribute.IsDefined(member, typeof(fsPropertyAttribute));
        }

        private static bool IsSerializeField(FieldInfo field)
        {
            return Attribute.IsDefined(field, typeof(SerializeField));
        }
    }
}
