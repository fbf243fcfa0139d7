/*
 * A side or corner handle of a Resizer.
 */
using Assets.Brabedex.Scripts.Transformations;

namespace Assets.Brabedex.Scripts.UI.Sizing
{
    public class SizingRect : TransformationPoint
    {
    }
}
