/*
 * Sets the canvas scale to a DPI multiplier times the user's interface scale. On devices the
 * multiplier is the screen DPI divided by a default DPI, kept at 1 or above and rounded to Step;
 * in the editor a debug override may be used instead.
 */
using Assets.Brabedex.Scripts.Constants;
using Telriren.Utils;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class BrabedexDPIAdjuster : DPIAdjuster
    {
        public override void ApplyScaleFactor()
        {
            Scaler.scaleFactor = DPIMult * BrabedexData.Instance.InterfaceScale;
        }

        protected override float CalculateDPIMult()
        {
            print($"Scaling canvas dpi: {Screen.dpi}");

            var tmp = DPIMult;

            // Unity reports a Screen.dpi of 0 when it cannot read it. In that case, and in the
            // editor without an override, the previous DPIMult is kept.
            if (!Application.isEditor && Screen.dpi != 0)
            {
                tmp = Maths.Round((Screen.dpi / BrabedexConstants.DefaultDPI).Max(1f), Step);
                print($"DPI mult: {tmp}");
            }
            else if (Application.isEditor && DebugConstants.DebugDPIMult != null)
                tmp = DebugConstants.DebugDPIMult.Value;

            return tmp;
        }
    }
}
