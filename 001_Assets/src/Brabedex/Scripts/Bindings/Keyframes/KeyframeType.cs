/*
 * Classifies a keyframe as dynamic, static or discrete; Dynamic is the default.
 */
namespace Brabedex.Scripts.Bindings.Keyframes
{
    public enum KeyframeType
    {
        Dynamic,
        Static,
        Discrete
    }
}
