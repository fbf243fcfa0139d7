/*
 * Snap line bound to the measuring-line prefab and reached through the shared Instance. Awake adds
 * nothing beyond the base SnapLine setup.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Measurement
{
    [ResourcesPath("Prefabs/Lines/MeasureLine")]
    public class MeasureLine:SnapLine
    {
        public static MeasureLine Instance { get { return ResourcesSingleton<MeasureLine>.Instance; } }

        protected override void Awake()
        {
            base.Awake();
           
        }
    }
}
