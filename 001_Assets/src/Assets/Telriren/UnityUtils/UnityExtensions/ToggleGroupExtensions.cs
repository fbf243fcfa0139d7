/*
 * Gets the one toggle that is on in a toggle group, for callers that treat the group as a single
 * choice.
 */
using System.Linq;
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class ToggleGroupExtensions
    {
        public static Toggle ActiveToggle(this ToggleGroup group)
        {
            // Gives null when no toggle in the group is on; if several are on, the first one
            // ActiveToggles yields wins.
            return group.ActiveToggles().FirstOrDefault();
        }
    }
}
