/*
 * Upgrades files older than 0.6 by deleting every JSON object whose "$type" is Transition,
 * SymbolAction or InternalAction; objects without "$type" are kept.
 */
using System.Collections.Generic;
using FullSerializer;

namespace Assets.Brabedex.Scripts.Serialization.Json.Converters
{
  public class RemoveOldTransitionsConverter: RecursiveConverter
  {
    private static readonly List<string>  TypesToRemove = new List<string>(new []{"Transition", "SymbolAction", "InternalAction"});

    public override float Version
    {
      get { return 0.6f; }
    }

    protected override bool ProcessNode(fsData data)
    {
      return data.IsDictionary && TypesToRemove.Contains(GetItemType(data));
    }
  }
}
