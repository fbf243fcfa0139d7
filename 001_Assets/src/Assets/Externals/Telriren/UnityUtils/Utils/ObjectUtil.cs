/*
 * Swaps two variables of any type by reference, through a temporary.
 */
namespace Assets.Externals.Telriren.UnityUtils.Utils
{
    public static class ObjectUtil
    {
        // Swaps two values.
        public static void Replace<T>(ref T first, ref T second)
        {
            T first0 = first;
            first = second;
            second = first0;
        }
    }
}
