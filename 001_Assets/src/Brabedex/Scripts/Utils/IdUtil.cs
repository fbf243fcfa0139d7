/*
 * Returns a new random GUID in its default hyphenated string form.
 */
using System;

namespace Brabedex.Scripts.Utils
{
    public static class IdUtil
    {
        public static string NewId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
