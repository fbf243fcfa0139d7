// Stands in for the FullSerializer library (not served by any registry): fsJsonParser reads JSON
// text into an fsData tree, through Newtonsoft.Json's reader. Integers become Int64 nodes, other
// numbers Double nodes; strings stay strings (no date parsing). Malformed text throws.
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;

namespace FullSerializer
{
    public static class fsJsonParser
    {
        /// <summary>
        /// This stub has only the throwing form. The library also has Parse(string, out fsData),
        /// which reports bad text through a failed fsResult instead of throwing.
        /// </summary>
        public static fsData Parse(string input)
        {
            using (var reader = new JsonTextReader(new StringReader(input))
                   {
                       DateParseHandling = DateParseHandling.None,
                       FloatParseHandling = FloatParseHandling.Double
                   })
            {
                if (!ReadToken(reader))
                    throw new JsonReaderException("The text holds no JSON value");
                fsData data = ReadValue(reader);
                if (ReadToken(reader))
                    throw new JsonReaderException($"Unexpected {reader.TokenType} after the JSON value at line {reader.LineNumber}");
                return data;
            }
        }

        private static bool ReadToken(JsonTextReader reader)
        {
            while (reader.Read())
            {
                if (reader.TokenType != JsonToken.Comment)
                    return true;
            }

            return false;
        }

        private static fsData ReadValue(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    var dictionary = new Dictionary<string, fsData>();
                    while (ReadToken(reader) && reader.TokenType == JsonToken.PropertyName)
                    {
                        var key = (string) reader.Value;
                        ReadToken(reader);
                        dictionary[key] = ReadValue(reader);
                    }

                    return new fsData(dictionary);
                case JsonToken.StartArray:
                    var list = new List<fsData>();
                    while (ReadToken(reader) && reader.TokenType != JsonToken.EndArray)
                        list.Add(ReadValue(reader));
                    return new fsData(list);
                case JsonToken.Integer:
                    return reader.Value is BigInteger big ? new fsData((double) big) : new fsData((long) reader.Value);
                case JsonToken.Float:
                    return new fsData((double) reader.Value);
                case JsonToken.String:
                    return new fsData((string) reader.Value);
                case JsonToken.Boolean:
                    return new fsData((bool) reader.Value);
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return fsData.Null;
            }

            throw new JsonReaderException($"Unexpected {reader.TokenType} at line {reader.LineNumber}");
        }
    }
}
