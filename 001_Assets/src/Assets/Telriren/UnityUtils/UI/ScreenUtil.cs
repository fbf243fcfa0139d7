using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI
{
    public static class ScreenUtil
    {
        // The screen's size in pixels.
        public static Vector2 Size => new Vector2(Screen.width, Screen.height);
    }
}
