/*
 * String helpers written as extensions: formatting, emptiness checks, cutting at a separator,
 * removing a known prefix or suffix, and number parsing. Parsing uses the invariant culture, so
 * "1.5" reads the same whatever culture the device is set to.
 */
using System.Globalization;

namespace Assets.Telriren.UnityTools.UnityExtensions
{
    public static class StringExtensions
    {
        public static string FormatThis(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        // The part before the first separator, or the whole string without one.
        public static string SubsringUntil(this string value, char separator)
        {
            int index = value.IndexOf(separator);
            // Example: "a.b.c" with '.' finds index 1, so the result is "a".
            return index < 0 ? value : value.Substring(0, index);
        }

        public static bool ContainsAny(this string value, params char[] chars)
        {
            return value.IndexOfAny(chars) >= 0;
        }

        public static string RemoveAtStart(this string value, string start)
        {
            // Removes a single leading copy only: "aab" with start "a" gives "ab".
            return value.StartsWith(start) ? value.Substring(start.Length) : value;
        }

        public static string RemoveAtEnd(this string value, string end)
        {
            // Example: "file.txt" with ".txt" keeps the first 8 - 4 = 4 characters, "file".
            return value.EndsWith(end) ? value.Substring(0, value.Length - end.Length) : value;
        }

        public static float ToFloat(this string value)
        {
            // Throws FormatException on text that is not a number and ArgumentNullException on
            // null.
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static int ToInt(this string value)
        {
            return int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static float ToFloatInvariant(this string value)
        {
            // Same as ToFloat, which already parses with the invariant culture.
            return value.ToFloat();
        }
    }
}
