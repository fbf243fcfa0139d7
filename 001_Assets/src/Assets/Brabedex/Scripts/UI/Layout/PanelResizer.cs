/*
 * Makes the parent RectTransform resizable by height from one handle taken from the child named
 * "Top", which moves along Vector2.up. Height stays at least 100 and at most the screen height
 * minus 100, for example 980 on a 1080-pixel screen.
 */
using Assets.Brabedex.Scripts.UI.Sizing;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Layout
{
    public class PanelResizer : Resizer
    {
        protected override void Awake()
        {
            base.Awake();
            const float minSizeValue = 100;
            Initialize(transform.parent as RectTransform, gameObject);
            IsVisible = true;
            MinSize = new Vector2(0, minSizeValue);
        }

        private const float MinScreenOffset = 100;

        public void Update()
        {
            base.Update();
            // Recomputed every frame so the limit follows changes to the window height.
            MaxSize = new Vector2(float.MaxValue, Screen.height - MinScreenOffset);
        }

        protected override void CreateTransformationPoints()
        {
            AddTransformationPointFromChild("Top", Vector2.up);
        }
    }
}
