// Stands in for the FullSerializer library (not served by any registry): fsConfig, the settings of
// one fsSerializer.
using System;
using System.Reflection;

namespace FullSerializer
{
    public class fsConfig
    {
        // Gives the JSON key of a field or property that has no [fsProperty] name.
        public Func<string, MemberInfo, string> GetJsonNameFromMemberName = (name, info) => name;
    }
}
