/*
 * Property name to value map, registered under a JSON type name.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Serialization.Json;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    [JsonTypeName("Properties")]
    public class Properties : Dictionary<string, object> {}
}
