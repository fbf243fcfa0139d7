/*
 * Wraps Input key queries as extensions on a KeyCode or a set of KeyCodes; held state comes from
 * GetKey, the press frame from GetKeyDown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class KeyCodeExtensions
    {
        public static bool IsPressed(this KeyCode key)
        {
            return Input.GetKey(key);
        }

        public static bool IsDown(this KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        public static bool IsAnyKey(this IEnumerable<KeyCode> keys)
        {
            // Stops at the first held key; an empty set gives false.
            foreach (var key in keys)
            {
                if (Input.GetKey(key))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsAnyKeyDown(this IEnumerable<KeyCode> keys)
        {
            // True only in a frame where one of the keys went down.
            foreach (var key in keys)
            {
                if (Input.GetKeyDown(key))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
