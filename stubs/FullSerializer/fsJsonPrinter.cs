// Stands in for the FullSerializer library (not served by any registry): fsJsonPrinter writes an
// fsData tree as indented JSON text, through Newtonsoft.Json's writer.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace FullSerializer
{
    /// <summary>
    /// This stub has only the indented form. The library's fsJsonPrinter also has CompressedJson,
    /// which writes the JSON on one line.
    /// </summary>
    public static class fsJsonPrinter
    {
        public static string PrettyJson(fsData data)
        {
            using (var text = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (var writer = new JsonTextWriter(text) { Formatting = Formatting.Indented })
                    Write(writer, data);
                return text.ToString();
            }
        }

        private static void Write(JsonTextWriter writer, fsData data)
        {
            // A converter may leave a dictionary entry null; it is written as JSON null.
            switch (data?.Type ?? fsDataType.Null)
            {
                case fsDataType.Null:
                    writer.WriteNull();
                    break;
                case fsDataType.Boolean:
                    writer.WriteValue(data.AsBool);
                    break;
                case fsDataType.Double:
                    writer.WriteValue(data.AsDouble);
                    break;
                case fsDataType.Int64:
                    writer.WriteValue(data.AsInt64);
                    break;
                case fsDataType.String:
                    writer.WriteValue(data.AsString);
                    break;
                case fsDataType.Array:
                    writer.WriteStartArray();
                    foreach (fsData item in data.AsList)
                        Write(writer, item);
                    writer.WriteEndArray();
                    break;
                case fsDataType.Object:
                    writer.WriteStartObject();
                    foreach (var pair in data.AsDictionary)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(writer, pair.Value);
                    }

                    writer.WriteEndObject();
                    break;
            }
        }
    }
}
