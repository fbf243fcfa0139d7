/*
 * Logs a Unity warning the first time a given property name is reported missing for a given item
 * type, and stays silent when the same pair is reported again.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Hierarchy;
using UnityEngine;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public static class PropertyErrors
    {
        private struct PropertyAndType
        {
            public readonly string Property;
            public readonly ItemType Type;

            public PropertyAndType(string property, ItemType type)
            {
                Property = property;
                Type = type;
            }
        }

        /// <summary>
        /// Remembers every pair already reported for as long as the process runs. The struct has no
        /// custom equality, so the set compares pairs by their field values.
        /// </summary>
        private static readonly HashSet<PropertyAndType> LoggedProperties = new HashSet<PropertyAndType>();

        public static void LogNoProperty(string name, ItemType itemType)
        {
            var pair = new PropertyAndType(name, itemType);
            if (LoggedProperties.Contains(pair) == false)
            {
                LoggedProperties.Add(pair);
                Debug.LogWarning(string.Format("no property {0} in {1} ", pair.Property, pair.Type));
            }
        }
    }
}
