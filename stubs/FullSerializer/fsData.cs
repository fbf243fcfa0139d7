// Stands in for the FullSerializer library (not served by any registry): fsData, one node of a
// JSON tree (null, boolean, double, 64-bit integer, string, array or object).
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    public sealed class fsData
    {
        public static readonly fsData Null = new fsData();

        private readonly object _value;

        public fsData()
        {
            Type = fsDataType.Null;
        }

        public fsData(bool value)
        {
            Type = fsDataType.Boolean;
            _value = value;
        }

        public fsData(double value)
        {
            Type = fsDataType.Double;
            _value = value;
        }

        public fsData(long value)
        {
            Type = fsDataType.Int64;
            _value = value;
        }

        public fsData(string value)
        {
            Type = value == null ? fsDataType.Null : fsDataType.String;
            _value = value;
        }

        public fsData(Dictionary<string, fsData> value)
        {
            Type = fsDataType.Object;
            _value = value;
        }

        public fsData(List<fsData> value)
        {
            Type = fsDataType.Array;
            _value = value;
        }

        public static fsData CreateDictionary()
        {
            return new fsData(new Dictionary<string, fsData>());
        }

        public static fsData CreateList(int capacity)
        {
            return new fsData(new List<fsData>(capacity));
        }

        public fsDataType Type { get; }

        public bool IsNull => Type == fsDataType.Null;
        public bool IsBool => Type == fsDataType.Boolean;
        public bool IsDouble => Type == fsDataType.Double;
        public bool IsInt64 => Type == fsDataType.Int64;
        public bool IsString => Type == fsDataType.String;
        public bool IsDictionary => Type == fsDataType.Object;
        public bool IsList => Type == fsDataType.Array;

        public bool AsBool => (bool) Get(fsDataType.Boolean);

        // An integer node reads as a double as well, since JSON doesn't tell 1 from 1.0.
        public double AsDouble => IsInt64 ? (long) _value : (double) Get(fsDataType.Double);

        public long AsInt64 => (long) Get(fsDataType.Int64);
        public string AsString => (string) Get(fsDataType.String);
        public Dictionary<string, fsData> AsDictionary => (Dictionary<string, fsData>) Get(fsDataType.Object);
        public List<fsData> AsList => (List<fsData>) Get(fsDataType.Array);

        /// <summary>
        /// Here, a node of another kind throws InvalidOperationException. The library's accessors
        /// throw InvalidCastException, and its AsDouble rejects an Int64 node.
        /// </summary>
        private object Get(fsDataType type)
        {
            if (Type != type)
                throw new InvalidOperationException($"fsData holds {Type}, not {type}");
            return _value;
        }
    }
}
