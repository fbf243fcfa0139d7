/*
 * Ends the application through Unity. Unity ignores Application.Quit in the editor.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityUtils
{
    public static class ApplicationUtil
    {
        public static void ForceQuit()
        {
            Application.Quit();
        }
    }
}
