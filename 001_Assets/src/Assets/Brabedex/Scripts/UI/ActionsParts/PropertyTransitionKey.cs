/*
 * A value key that pairs a property name with an item name, used to look up stored property
 * transitions in a dictionary. It compares and hashes by value, and either name may be null.
 */
namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public struct PropertyTransitionKey
    {
        public readonly string PropertyName;
        public readonly string SourceName;

        public PropertyTransitionKey(string propertyName, string sourceName)
        {
            PropertyName = propertyName;
            SourceName = sourceName;
        }

        public bool Equals(PropertyTransitionKey other)
        {
            // Both names are compared as ordinal strings. object.Equals on strings uses string
            // equality, so two null names also count as equal.
            return string.Equals(PropertyName, other.PropertyName) && object.Equals(SourceName, other.SourceName);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // A Dictionary uses this overload for the key, since the struct does not implement
            // IEquatable, so each comparison boxes the other key.
            return (obj is PropertyTransitionKey) && Equals((PropertyTransitionKey)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiplication wrap instead of throwing; a null name adds 0,
                // so a key with both names null hashes to 0.
                return ((PropertyName != null ? PropertyName.GetHashCode() : 0) * 397) ^ (SourceName != null ? SourceName.GetHashCode() : 0);
            }
        }
    }
}
