/*
 * Serves as the base for upgrades that edit the raw parsed JSON of files older than Version;
 * GetItemType returns a node's "$type" string, or null.
 */
using FullSerializer;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Serialization.Json
{
  public abstract class VersionConverterBase
  {
    private const string TypeProperty = "$type";

    public abstract float Version { get; }

    public abstract void Process(fsData data);

    protected string GetItemType(fsData data)
    {
      return data.AsDictionary.TryGetValue(TypeProperty)?.AsString;
    }
  }
}
