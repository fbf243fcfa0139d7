/*
 * Hooks into serialization: it is called per item with that item's serialized data. It can also
 * supply property values, and IsGetPropertyValue says whether GetPropertyValue applies.
 */
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.Serialization;

namespace Brabedex.Scripts.Serialization
{
    public interface ISerializationConfig
    {
        void OnSerialize(ISerializable item, ISerializedItemData data);
        bool IsGetPropertyValue { get; }
        object GetPropertyValue(Assets.Brabedex.Scripts.WorkspaceItems.ItemBase item, string property);
    }
}
