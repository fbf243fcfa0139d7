// Stands in for the FullSerializer library (not served by any registry): fsDataType, the kind of
// value an fsData node holds.
namespace FullSerializer
{
    public enum fsDataType
    {
        Null,
        Boolean,
        Double,
        Int64,
        String,
        Array,
        Object
    }
}
