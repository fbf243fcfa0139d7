/*
 * Sets the CanvasScaler on this object once, in Awake, so the UI scales with the shorter screen
 * side measured against 1080 pixels.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.MirrorApp.FilesList
{
    public class MirrorDPIAdjuster : BehaviourBase
    {
        private CanvasScaler _scaler;

        private static readonly float ReferenceWidth = 1080;

        protected override void Awake()
        {
            base.Awake();
            _scaler = GetComponent<CanvasScaler>();
            // For example, a 720×1280 screen gives 720/1080 ≈ 0.67, and a 1920×1080 screen gives
            // 1.0.
            float scale = Mathf.Min(Screen.width, Screen.height)/ReferenceWidth;
            _scaler.scaleFactor = scale;
        }
    }
}
