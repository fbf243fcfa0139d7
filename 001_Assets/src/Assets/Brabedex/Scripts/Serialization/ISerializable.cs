/*
 * An empty marker type, the result type of ISerializedItemData.Paste.
 */
namespace Assets.Brabedex.Scripts.Serialization
{
    public interface ISerializable
    {
    }
}
