/*
 * Reports whether a serializable object holds no data.
 */
namespace Brabedex.Scripts.Serialization.Converters
{
    public interface ISerializableObject
    {
        bool IsEmpty { get; }
    }
}
