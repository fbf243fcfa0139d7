/*
 * Walks a parsed JSON tree depth-first and deletes every dictionary entry or list element for
 * which ProcessNode returns true. Removed nodes are not descended into, and the root passed to
 * Process is never tested itself. Subclasses decide only which nodes to drop.
 */
using System.Collections.Generic;
using FullSerializer;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Serialization.Json.Converters
{
  public abstract class RecursiveConverter: VersionConverterBase
  {
    protected abstract bool ProcessNode(fsData data);

    public override void Process(fsData data)
    {
      ProcessDictionary(data);
    }

    private void ProcessDictionary(fsData data)
    {
      // The loop runs over a snapshot of the entries, so entries can be removed from the live
      // dictionary during it.
      foreach (var item in new List<KeyValuePair<string, fsData>>(data.AsDictionary))
      {
        if (ProcessNode(item.Value))
          data.AsDictionary.Remove(item.Key);
        else
          ProcessItem(item.Value);
      }
    }

    private void ProcessItem(fsData data)
    {
      if (data.IsDictionary)
        ProcessDictionary(data);
      else if (data.IsList)
        ProcessList(data);
    }

    private void ProcessList(fsData data)
    {
      var toRemove = new List<int>();
      for (var i = 0; i < data.AsList.Count; i++)
      {
        var value = data.AsList[i];
        if (ProcessNode(value))
          toRemove.Add(i);
        else
          ProcessItem(value);
      }

      // Removal waits until the scan has finished, so the loop's indices stay valid while it runs.
      foreach (var idx in toRemove.ReverseForEach())
      {
        data.AsList.RemoveAt(idx);
      }
    }
  }
}
