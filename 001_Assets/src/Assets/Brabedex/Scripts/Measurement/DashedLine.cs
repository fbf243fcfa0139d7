/*
 * Snap line bound to the dashed-line prefab. Instance returns the shared object, while Instantiate
 * makes a new one for callers that need several.
 */
using Assets.Brabedex.Scripts.Snapping;
using Assets.Telriren.UnityUtils.Architecture;

namespace Assets.Brabedex.Scripts.Measurement
{
    [ResourcesPath("Prefabs/Lines/DashedLine")]
    public class DashedLine:SnapLine
    {
        public static DashedLine Instance { get { return ResourcesSingleton<DashedLine>.Instance; } }

        public static DashedLine Instantiate()
        {
            return ResourcesSingleton<DashedLine>.Instantiate();
        }
    }
}
