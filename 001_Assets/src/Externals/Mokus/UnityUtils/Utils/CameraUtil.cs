/*
 * Camera.main is the first enabled camera tagged MainCamera, or null when there is none.
 */
using UnityEngine;

namespace Externals.Mokus.UnityUtils.Utils
{
    public static class CameraUtil
    {
        // The scene's main camera.
        public static Camera Main
        {
            get { return Camera.main; }
        }
    }
}
