/*
 * Gives the current system for updates, fixed to the built-in SystemId.
 */
using Assets.Brabedex.Scripts.Building;

namespace Externals.Brabedex.Common.Scripts.Updates
{
    public static class UpdatesUtil
    {
        public static SystemId CurrentSystem => SystemId.BrabedexBuiltIn;
    }
}
