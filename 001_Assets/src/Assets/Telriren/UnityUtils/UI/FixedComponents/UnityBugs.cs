using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI.FixedComponents
{
    // Workarounds for the engine's faults.
    public static class UnityBugs
    {
        // A moved UI object is sometimes drawn at its old place: setting its position again makes
        // the engine refresh it.
        public static void FixGameObjectPosition(GameObject gameObject)
        {
            gameObject.FixGameObjectPosition();
        }
    }
}
