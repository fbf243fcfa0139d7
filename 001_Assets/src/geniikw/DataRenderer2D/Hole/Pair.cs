/*
 * Value-type pair of two fields of the same type, copied whole on assignment.
 */
namespace geniikw.DataRenderer2D.Hole
{
    public struct Pair<T>
    {
        public T first;
        public T second;
    }
}
