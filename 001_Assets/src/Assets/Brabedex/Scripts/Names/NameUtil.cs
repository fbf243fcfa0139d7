/*
 * Makes item names: random GUID strings, or numbered successors of a name found by scanning a
 * sorted list of names already taken. Numbers are BigInteger, so long digit runs still parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Assets.Brabedex.Scripts.Names
{
    public static class NameUtil
    {
        private static readonly char[] Numbers = "0123456789".ToCharArray();
        private static readonly char[] SpecialChars = "\n\r\0".ToCharArray();

        public static string GetUniqueName()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Repeats the successor step until the result is not a key.
        /// </summary>
        public static string GetNextName<T>(SortedList<string, T> uniqueNames, string itemName)
        {
            do
            {
                itemName = DoGetNextName(uniqueNames, itemName);

            } while (uniqueNames.ContainsKey(itemName));
            return itemName;    
        }

        /// <summary>
        /// Strips newline, carriage return and null characters, then trims trailing digits to get
        /// the base. It scans the keys after itemName's position (from 0 if itemName is not a key)
        /// for the highest number on the same base. The scan stops at the first key that does not
        /// start with the base. Example: keys Item2, Item5, Items with Item2 gives 6 and returns
        /// Item6.
        /// </summary>
        private static string DoGetNextName<T>(SortedList<string, T> uniqueNames, string itemName)
        {
            itemName = itemName.Trim(SpecialChars);
            var baseName = itemName.TrimEnd(Numbers);
            var maxNumber = GetNumber(itemName, baseName);
            for (var i = uniqueNames.IndexOfKey(itemName) + 1; i < uniqueNames.Count; i++)
            {
                var name = uniqueNames.Keys[i];
                var trimmedName = name.TrimEnd(Numbers);
                if (trimmedName == baseName)
                {
                    maxNumber = BigInteger.Max(maxNumber, GetNumber(name, baseName));
                }
                else if (!name.StartsWith(baseName))
                {
                    break;
                }
            }
            maxNumber++;
            return baseName + maxNumber;
        }

        public static BigInteger GetNumber(string name, string baseName)
        {
            if (name == baseName) return 0;
            try
            {
                return BigInteger.Parse(name.Substring(baseName.Length, name.Length - baseName.Length));
            }
            catch (OverflowException)
            {
                return 0;
            }
        }

        /// <summary>
        /// With the default empty separator every base qualifies: "Layer12" gives (Layer, 12). With
        /// separator "_", "Layer12" gives (Layer12, 0) and "Layer_12" gives (Layer_, 12). A name
        /// with no trailing digits gives 0.
        /// </summary>
        public static Tuple<string, BigInteger> GetBaseAndNumber(string name, string separator = "")
        {
            var baseName = name.TrimEnd(Numbers);
            if (!baseName.EndsWith(separator))
            {
                return new Tuple<string, BigInteger>(name, 0);
            }
            BigInteger number;
            try
            {
                number = GetNumber(name, baseName);
            }
            catch (OverflowException)
            {
                baseName = name;
                number = 0;
            }
            return new Tuple<string, BigInteger>(baseName, number);
        }
    }
}
