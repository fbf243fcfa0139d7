/*
 * A RectTransformBehaviour with no added members, used as its own component type.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.UI;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class ScrollableContent : RectTransformBehaviour
    {
    }
}
