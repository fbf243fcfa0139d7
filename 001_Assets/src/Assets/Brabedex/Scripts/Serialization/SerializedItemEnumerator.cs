/*
 * Walks a tree of serialized item data from a given root, taking each node's Children as the next
 * nodes to visit.
 */
using System.Collections;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Telriren.UnityUtils.Collections.Iterators;

namespace Assets.Brabedex.Scripts.Serialization
{
  public class SerializedItemEnumerator : TreeEnumerator<ISerializedItemData>
  {
    public SerializedItemEnumerator(ISerializedItemData root) : base(root)
    {
    }

    protected override IEnumerable GetChildren(ISerializedItemData item)
    {
      return item.Children;
    }
  }
}
