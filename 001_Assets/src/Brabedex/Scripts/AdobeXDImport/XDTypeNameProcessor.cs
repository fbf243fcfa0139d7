/*
 * Turns type names read from XD JSON into classes of the XD data namespace; e.g. Group becomes
 * XDGroup there. Writing type names is not supported.
 */
using System;
using Brabedex.Scripts.Serialization.Converters;

namespace Brabedex.Scripts.AdobeXDImport
{
    public class XDTypeNameProcessor : TypeNameProcessor
    {
        protected override string SerializeTypeName(string typeName)
        {
            throw new NotImplementedException();
        }

        protected override string DeserializeTypeName(string typeName)
        {
            return "Brabedex.Scripts.AdobeXDImport.Data.XD" + typeName;
        }
    }
}
