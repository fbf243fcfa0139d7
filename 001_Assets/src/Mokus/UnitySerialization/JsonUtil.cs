/*
 * Each method makes a new fsSerializer and calls AssertSuccess on its result, so a failed
 * conversion throws instead of returning a partial object. Writing pretty-prints the JSON and
 * overwrites any file already at the path.
 */
using System.IO;
using FullSerializer;

namespace Mokus.UnitySerialization
{
    // Objects to and from JSON files, through the serializer.
    public static class JsonUtil
    {
        public static T DeserializeFile<T>(string path)
        {
            fsData data = fsJsonParser.Parse(File.ReadAllText(path));
            T result = default;
            new fsSerializer().TryDeserialize(data, ref result).AssertSuccess();
            return result;
        }

        public static void Serialize<T>(T value, string path)
        {
            new fsSerializer().TrySerialize(value, out fsData data).AssertSuccess();
            File.WriteAllText(path, fsJsonPrinter.PrettyJson(data));
        }
    }
}
