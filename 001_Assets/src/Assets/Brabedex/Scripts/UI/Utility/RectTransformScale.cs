using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.Utility
{
    /// <summary>
    /// A rect transform that knows its scale on screen: PixelSize is the screen size of one of
    /// its local units (the canvas's world units are screen pixels).
    /// </summary>
    public class RectTransformScale : RectTransformBehaviour
    {
        protected float PixelSize => RectTransform.GetWorldPixelSize();
    }
}
