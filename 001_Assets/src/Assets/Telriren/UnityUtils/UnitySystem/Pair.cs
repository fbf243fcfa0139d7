/*
 * Holds two values of the same type in a value type whose fields can't change after construction.
 */
namespace Assets.Telriren.UnityUtils.UnitySystem
{
    public struct Pair<T>
    {
        public readonly T Item1;
        public readonly T Item2;

        public Pair(T item1, T item2)
        {
            Item1 = item1;
            Item2 = item2;
        }
    }
}
