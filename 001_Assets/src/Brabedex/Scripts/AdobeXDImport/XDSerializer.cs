/*
 * Provides one shared serializer for XD JSON. It is created on first access and configured once
 * with the custom converters, the XD type-name processor and lower-camel key mapping.
 */
using FullSerializer;
using Brabedex.Scripts.Serialization.Converters;
using System.Reflection;
using Serializer = FullSerializer.fsSerializer;

namespace Brabedex.Scripts.AdobeXDImport
{
    public static class XDSerializer
    {
        private static Serializer _serializer;
        public static Serializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new Serializer();
                    _serializer.AddConverter(new PropertiesDictionaryConverter());
                    _serializer.AddConverter(new ObjectConverter());
                    _serializer.AddProcessor(new XDTypeNameProcessor());
                    _serializer.Config.GetJsonNameFromMemberName = DecapitalizeFirstLetter;
                }

                return _serializer;
            }
        }

        private static string DecapitalizeFirstLetter(string name, MemberInfo memberInfo)
        {
            // Lowers only the first letter of a member name; e.g. FontSize maps to the JSON key
            // fontSize.
            return name[0].ToString().ToLower() + name.Substring(1);
        }
    }
}
