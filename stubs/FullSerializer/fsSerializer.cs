// Stands in for the FullSerializer library (not served by any registry): fsSerializer turns objects
// into fsData trees and back. It picks a converter for each value (an override named by the member,
// else the first registered converter that accepts the type, else a built-in one), writes a "$type"
// entry where the runtime type differs from the declared one (a value that isn't a JSON object is
// then wrapped as {"$type", "$content"}), and lets the registered processors rewrite each node
// after it is written and before it is read.
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer.Internal;

namespace FullSerializer
{
    public class fsSerializer
    {
        private const string TypeKey = "$type";
        private const string ContentKey = "$content";

        private static readonly Dictionary<string, Type> TypesByName = new Dictionary<string, Type>();

        private readonly List<fsConverter> _converters = new List<fsConverter>();
        private readonly List<fsConverter> _builtInConverters = new List<fsConverter>();
        private readonly List<fsObjectProcessor> _processors = new List<fsObjectProcessor>();
        private readonly Dictionary<Type, fsConverter> _convertersByType = new Dictionary<Type, fsConverter>();
        private readonly Dictionary<Type, fsConverter> _overrideConverters = new Dictionary<Type, fsConverter>();
        private readonly Dictionary<Type, List<fsObjectProcessor>> _processorsByType = new Dictionary<Type, List<fsObjectProcessor>>();
        private readonly fsPrimitiveConverter _primitiveConverter = new fsPrimitiveConverter();

        public fsSerializer()
        {
            foreach (var converter in new fsConverter[]
                     {
                         _primitiveConverter, new fsEnumConverter(), new fsDateTimeConverter(),
                         new fsDictionaryConverter(), new fsListConverter(), new fsReflectedConverter()
                     })
            {
                converter.Serializer = this;
                _builtInConverters.Add(converter);
            }
        }

        public fsConfig Config { get; } = new fsConfig();

        /// <summary>
        /// Only "$type" and "$content" count as reserved here. The library also reserves "$ref",
        /// "$id" and "$version", which it uses for shared references and versioned types that this
        /// stub doesn't write.
        /// </summary>
        public static bool IsReservedKeyword(string key)
        {
            return key == TypeKey || key == ContentKey;
        }

        /// <summary>
        /// This stub takes only an fsConverter. The library's AddConverter also takes an
        /// fsDirectConverter, which it keys by the converter's model type.
        /// </summary>
        public void AddConverter(fsConverter converter)
        {
            converter.Serializer = this;
            lock (_convertersByType)
            {
                _converters.Add(converter);
                _convertersByType.Clear();
            }
        }

        public void AddProcessor(fsObjectProcessor processor)
        {
            lock (_processorsByType)
            {
                _processors.Add(processor);
                _processorsByType.Clear();
            }
        }

        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            return TrySerialize(typeof(T), null, instance, out data);
        }

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            return TrySerialize(storageType, null, instance, out data);
        }

        internal fsResult TrySerialize(Type storageType, Type overrideConverterType, object instance, out fsData data)
        {
            if (instance == null)
            {
                data = fsData.Null;
                return fsResult.Success;
            }

            Type instanceType = instance.GetType();
            fsConverter converter = overrideConverterType != null
                ? GetOverrideConverter(overrideConverterType)
                : GetConverter(instanceType);
            // This stub doesn't track objects it has already written, so an object met twice is
            // written in full each time. The library instead marks such objects with "$id" and
            // "$ref" entries.
            fsResult result = converter.TrySerialize(instance, out data, storageType);
            // A converter may write nothing at all (null), and the member is then left out.
            if (result.Failed || data == null)
                return result;

            if (instanceType != (Nullable.GetUnderlyingType(storageType) ?? storageType))
                data = AddType(data, instanceType);

            // Only OnAfterSerialize and, further down, OnBeforeDeserialize are called. The
            // library's processors also get OnBeforeSerialize and OnAfterDeserialize.
            foreach (var processor in GetProcessors(storageType))
                processor.OnAfterSerialize(storageType, instance, ref data);
            return result;
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            object value = instance;
            fsResult result = TryDeserialize(data, typeof(T), null, ref value);
            if (!result.Failed)
                instance = (T) value;
            return result;
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object instance)
        {
            return TryDeserialize(data, storageType, null, ref instance);
        }

        // An instance passed in is filled in place when it already has the type to read, so a
        // readonly member keeps its object.
        public fsResult TryDeserialize(fsData data, Type storageType, Type overrideConverterType, ref object instance)
        {
            foreach (var processor in GetProcessors(storageType))
                processor.OnBeforeDeserialize(ref data);

            if (data.IsNull)
            {
                instance = storageType.IsValueType && Nullable.GetUnderlyingType(storageType) == null
                    ? Activator.CreateInstance(storageType)
                    : null;
                return fsResult.Success;
            }

            fsResult result = fsResult.Success;
            Type objectType = Nullable.GetUnderlyingType(storageType) ?? storageType;
            bool typed = false;
            if (data.IsDictionary && data.AsDictionary.TryGetValue(TypeKey, out fsData typeData))
            {
                Type type = typeData.IsString ? FindType(typeData.AsString) : null;
                if (type == null)
                    result += fsResult.Warn($"No type found for \"{TypeKey}\": {FormatTypeData(typeData)}");
                else if (!objectType.IsAssignableFrom(type))
                    result += fsResult.Warn($"{type} in \"{TypeKey}\" is not a {objectType}");
                else
                {
                    objectType = type;
                    typed = true;
                }

                if (data.AsDictionary.TryGetValue(ContentKey, out fsData content))
                    data = content;
            }

            if (instance != null && objectType.IsInstanceOfType(instance) && (!typed || instance.GetType() == objectType))
                objectType = instance.GetType();
            else
                instance = null;

            fsConverter converter;
            if (overrideConverterType != null)
                converter = GetOverrideConverter(overrideConverterType);
            else if (objectType == typeof(object) && !data.IsDictionary)
                converter = _primitiveConverter;
            else
                converter = GetConverter(objectType);

            if (instance == null)
            {
                if (objectType.IsAbstract || objectType.IsInterface)
                    return result + fsResult.Fail($"Can't create the abstract {objectType}: the JSON names no \"{TypeKey}\"");
                instance = converter.CreateInstance(objectType);
            }

            return result + converter.TryDeserialize(data, ref instance, objectType);
        }

        private static fsData AddType(fsData data, Type type)
        {
            var typed = new Dictionary<string, fsData> { [TypeKey] = new fsData(type.FullName) };
            if (data.IsDictionary)
            {
                foreach (var pair in data.AsDictionary)
                    typed[pair.Key] = pair.Value;
            }
            else
                typed[ContentKey] = data;

            return new fsData(typed);
        }

        private static string FormatTypeData(fsData typeData)
        {
            return typeData.IsString ? typeData.AsString : typeData.Type.ToString();
        }

        private static Type FindType(string name)
        {
            lock (TypesByName)
            {
                if (!TypesByName.TryGetValue(name, out Type type))
                {
                    type = Type.GetType(name)
                           ?? AppDomain.CurrentDomain.GetAssemblies()
                               .Select(assembly => assembly.GetType(name))
                               .FirstOrDefault(t => t != null);
                    TypesByName[name] = type;
                }

                return type;
            }
        }

        private fsConverter GetConverter(Type type)
        {
            lock (_convertersByType)
            {
                if (!_convertersByType.TryGetValue(type, out fsConverter converter))
                {
                    // In this stub, the converter added first wins. The library inserts each added
                    // converter at the front of its list, so the one added last is tried first.
                    converter = _converters.FirstOrDefault(c => c.CanProcess(type))
                                ?? _builtInConverters.First(c => c.CanProcess(type));
                    _convertersByType[type] = converter;
                }

                return converter;
            }
        }

        private fsConverter GetOverrideConverter(Type converterType)
        {
            lock (_overrideConverters)
            {
                if (!_overrideConverters.TryGetValue(converterType, out fsConverter converter))
                {
                    converter = _converters.Concat(_builtInConverters).FirstOrDefault(c => c.GetType() == converterType);
                    if (converter == null)
                    {
                        converter = (fsConverter) Activator.CreateInstance(converterType);
                        converter.Serializer = this;
                    }

                    _overrideConverters[converterType] = converter;
                }

                return converter;
            }
        }

        private List<fsObjectProcessor> GetProcessors(Type type)
        {
            lock (_processorsByType)
            {
                if (!_processorsByType.TryGetValue(type, out List<fsObjectProcessor> processors))
                {
                    processors = _processors.Where(p => p.CanProcess(type)).ToList();
                    _processorsByType[type] = processors;
                }

                return processors;
            }
        }
    }
}
