/*
 * Draws a rectangle item's drop shadow as a child image that copies the rectangle's radius, shadow
 * offset and blur. AddShadow instantiates the prefab under the item and initializes it.
 * Initialization moves the image first among siblings and turns off raycasts. Setting X or Y
 * repositions the image; setting Blur or Anchor repositions and resizes it.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Brabedex.Scripts.Effects.Shadow
{
    [ResourcesPath("Prefabs/Effects/Shadow")]
    public class RectangleShadow : ItemImage
	{
        public static readonly Vector2 ShadowOffset = new Vector2(5, 5);
        
        public static readonly float InitialBlur = 5f;
        private float _blur;
        private Vector2 _position;
        private Vector2 _anchor;

        public static RectangleShadow AddShadow(Item item)
        {
            RectangleShadow result = ResourcesSingleton<RectangleShadow>.Instantiate(item.RectTransform);
            result.Initialize();
            return result;
        }

        /// <summary>
        /// Larger of blur and the base distance; for example, blur 8 with base 1 gives 8.
        /// </summary>
        public override float AntiAliasDistance => MathExtensions.Max(Blur, base.AntiAliasDistance);

        protected Rectangle Rectangle => (Rectangle) Item;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();

            Image.raycastTarget = false;
            RectTransform.localPosition = ShadowOffset;
            RectTransform.SetSiblingIndex(0);

            Radius = Rectangle.Radius;
            X = Rectangle.ShadowX;
            Y = Rectangle.ShadowY;
            // Blur is assigned last, so OnResize runs with the final radius and position already
            // set.
            Blur = Rectangle.ShadowBlur;
        }

        public float X
        {
            get => _position.x;
            set
            {
                _position.x = value;
                RefreshPosition();
            }
        }

        public float Y
        {
            get => _position.y;
            set
            {
                _position.y = value;
                RefreshPosition();
            }
        }

        public float Blur
        {
            get => _blur;
            set
            {
                _blur = value;
                OnResize();
            }
        }

        public Color Color
        {
            get => Image.color;
            set => Image.color = value;
        }

        /// <summary>
        /// Half the blur per axis, capped at half the item's absolute size; blur 10 on a 6x20 item
        /// gives (3, 5).
        /// </summary>
        private Vector2 BlurOffset => new Vector2(Blur / 2, Blur / 2).Min(Item.SizeAbs / 2f);

        public Vector2 Anchor
        {
            set
            {
                _anchor = value;
                OnResize();
            }
        }

        public void RefreshPosition()
        {
            // Position is the content position plus the shadow offset, minus half BlurOffset,
            // flipped by AxisDirection, then shifted by BlurOffset times the anchor's distance
            // from the default anchor, which is zero when the anchor is the default.
            Vector2 offset = BlurOffset / 2;
            Vector2 invertedShadowOffset = BlurOffset.Multiply(WorkspaceConstants.DefaultAnchor - _anchor);
            RectTransform.SetLocalPositionXY(((Vector2)Item.Content.localPosition + (_position - offset).Multiply(WorkspaceConstants.AxisDirection)) - invertedShadowOffset);
        }

        public override void OnResize()
        {
            RefreshPosition();
            
            // Grows the image by BlurOffset beyond the item's absolute size, and sets the pivot to
            // the anchor, before the base resize runs.
            RectTransform.SetSignedSize(Item.SizeAbs + BlurOffset);
            RectTransform.pivot = _anchor;

            base.OnResize();
        }
    }
} // namespace
