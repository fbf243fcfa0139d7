// Stand-in for the Unity engine: UnityEngine.UI.CanvasScaler. Holds the canvas scale factor and
// the reference pixels per unit.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        protected CanvasScaler()
        {
        }

        public float scaleFactor { get; set; } = 1f;

        public float referencePixelsPerUnit { get; set; } = 100f;
    }
}
