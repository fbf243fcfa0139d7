using UnityEngine;
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UnityUtils
{
    // Scales its canvas by the screen's DPI: Awake works out the multiplier once, and every frame
    // the canvas scaler's factor is set from it, so a subclass can mix in a factor that changes.
    [RequireComponent(typeof(CanvasScaler))]
    public class DPIAdjuster : MonoBehaviour
    {
        // The multipliers are rounded to this step.
        protected float Step = 0.25f;

        protected CanvasScaler Scaler { get; private set; }

        protected float DPIMult { get; private set; } = 1;

        private void Awake()
        {
            Scaler = GetComponent<CanvasScaler>();
            DPIMult = CalculateDPIMult();
            ApplyScaleFactor();
        }

        private void Update()
        {
            ApplyScaleFactor();
        }

        public virtual void ApplyScaleFactor()
        {
            Scaler.scaleFactor = DPIMult;
        }

        protected virtual float CalculateDPIMult()
        {
            return DPIMult;
        }
    }
}
