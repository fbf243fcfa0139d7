/*
 * Debug marker singleton whose resource path is Prefabs/Debug/DebugPoint.
 */
using Assets.Telriren.UnityUtils.Architecture;

namespace Brabedex.Scripts.Debugging
{
    [ResourcesPath("Prefabs/Debug/DebugPoint", false)]
    public class DebugPoint : ResourcesSingleton<DebugPoint>
    {
    }
}
