namespace Mokus.Utils
{
    public static class BoolExtensions
    {
        // 1 for true, 0 for false.
        public static int To01(this bool value)
        {
            return value ? 1 : 0;
        }
    }
}
