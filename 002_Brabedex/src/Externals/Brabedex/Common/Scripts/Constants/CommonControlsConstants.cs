/*
 * The keys that answer a dialog: Return for yes and Escape for cancel.
 */
using UnityEngine;

namespace Externals.Brabedex.Common.Scripts.Constants
{
    public static class CommonControlsConstants
    {
        public static readonly KeyCode YesKey = KeyCode.Return;
        public static readonly KeyCode CancelKey = KeyCode.Escape;
    }
}
