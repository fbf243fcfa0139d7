/*
 * Wraps Object.Destroy as an extension. Unity defers the actual destruction until the end of the
 * frame.
 */
using UnityEngine;

namespace Assets.Telriren.UnityTools.UnityExtensions
{
    public static class ObjectExtensions
    {
        public static void Destroy(this Object obj)
        {
            Object.Destroy(obj);
        }
    }
}
