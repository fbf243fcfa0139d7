/*
 * Wraps CompareTo for ints and floats so that each can serve as a Comparison<int> or
 * Comparison<float> delegate.
 */
namespace Mokus2D.Util.MathUtils
{
    // Comparisons for sorting, in ascending order.
    public static class Comparisons
    {
        public static int IntComparizon(int a, int b)
        {
            return a.CompareTo(b);
        }

        public static int NumberComparizon(float a, float b)
        {
            return a.CompareTo(b);
        }
    }
}
