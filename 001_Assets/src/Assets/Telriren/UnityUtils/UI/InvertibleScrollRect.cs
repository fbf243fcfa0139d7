using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UI
{
    // The scroll rect that the workspace derives from; its callers use the ScrollRect members only.
    public class InvertibleScrollRect : ScrollRect
    {
    }
}
