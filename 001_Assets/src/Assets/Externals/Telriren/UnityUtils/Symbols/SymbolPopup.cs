/*
 * Shows a hover preview of a symbol's artboards next to the mouse and hides it once the pointer
 * moves away. Show takes the symbol from the item and hands its artboards to a repeater. It then
 * sizes the popup and places it above or below the cursor, depending on which half of the screen
 * the cursor is in. While the popup is visible, Update selects the artboard view under the
 * pointer. Hiding gives the artboards back to the symbol and clears the selection. Hide also
 * raises HideEvent, while SilentHide does the same cleanup without raising it.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Telriren.UnityUtils.UI.Controls;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using System;
using System.Linq;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
    public class SymbolPopup : RectTransformBehaviour
    {
        /// <summary>
        /// This is the padding around each artboard view. The header variant adds 30 on y, giving
        /// (20, 60).
        /// </summary>
        private static readonly Vector2 ArtboardOffset = new Vector2(20f, 30f);
        private static readonly Vector2 ArtboardAndHeaderOffset = ArtboardOffset.Add(y: 30f);
        /// <summary>
        /// If the pointer is farther than this from the popup rect, Update hides the popup.
        /// </summary>
        private const float MaxMouseDistance = 5f;

        private SymbolPopupArtboards _artboards;
        private Symbol _symbol;
        private float _scale;
        private SymbolPopupArtboardView _selectedArtboard;

        public event Action HideEvent;

        public SymbolItem SymbolItem { get; private set; }

        /// <summary>
        /// Keeps the views' IsSelected flags in step so that only the current view is flagged.
        /// Assigning the same value again does nothing.
        /// </summary>
        public SymbolPopupArtboardView SelectedArtboard
        {
            get => _selectedArtboard;
            set
            {
                if (_selectedArtboard != value)
                {
                    if (_selectedArtboard != null)
                    {
                        _selectedArtboard.IsSelected = false;
                    }

                    _selectedArtboard = value;

                    if (_selectedArtboard != null)
                    {
                        _selectedArtboard.IsSelected = true;
                    }
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _artboards = GetComponentInChildren<SymbolPopupArtboards>();
        }

        protected override void Start()
        {
            base.Start();
            IsVisible = false;
        }

        public void Update()
        {
            // This check runs every frame, even while the popup is hidden; Hide does nothing in
            // that case.
            if (RectTransform.GetMouseDistance() > MaxMouseDistance)
            {
                Hide();
            }

            if (IsVisible)
            {
                SelectedArtboard = UIUtil.RaycastFirst<SymbolPopupArtboardView>();
            }
        }

        public void Show(SymbolItem symbolItem)
        {
            SymbolItem = symbolItem;

            _symbol = symbolItem.SymbolData.GetSymbol();

            IsVisible = true;

            _artboards.Data = _symbol.Root.Artboards.ToList();

            // True when the mouse is in the upper half of the screen, measured from the bottom. In
            // that case the popup opens below the cursor and can use the space down to the
            // screen's bottom edge.
            bool isBelowMouse = UnityEngine.Input.mousePosition.y >= ScreenUtil.Size.y / 2.0f;

            // Size must be set first, because UpdatePosition reads the new rect width and height.
            UpdateSize(isBelowMouse);
            UpdatePosition(isBelowMouse);
        }

        private void UpdateSize(bool isBelowMouse)
        {
            float height;

            if (isBelowMouse)
            {
                height = UnityEngine.Input.mousePosition.y;
            }
            else
            {
                height = ScreenUtil.Size.y - UnityEngine.Input.mousePosition.y;
            }

            // Screen width is split evenly among the artboards. For example, with a screen 1920
            // wide, 3 artboards and the popup below a mouse at y 700, the frame is (640, 700) -
            // (20, 60) = (620, 640).
            var boardFrameSize = new Vector2(ScreenUtil.Size.x / _symbol.ArtboardsCount, height) - ArtboardAndHeaderOffset;
            // The scale fits the artboard inside the frame on both axes and is capped at 1, so
            // previews only ever shrink. With a frame of (620, 640) and an artboard of (1240,
            // 800), the ratios are 0.5 and 0.8, so the scale is 0.5.
            _scale = MathExtensions.Min(boardFrameSize.Divide(_symbol.Properties.ArtboardSize).MinXY(), 1);
            Vector2 artboardSize = (Vector2)_symbol.Properties.ArtboardSize * _scale;
            // The container is one row holding every artboard plus its offset. Continuing the
            // example, a 620x400 artboard gives (640 * 3, 460) = (1920, 460).
            var containerSize = new Vector2((artboardSize.x + ArtboardAndHeaderOffset.x) * _symbol.ArtboardsCount, artboardSize.y + ArtboardAndHeaderOffset.y);
            RectTransform.SetSizeWithCurrentAnchors(containerSize);

            // Views get only the smaller offset; the header space belongs to the container alone.
            _artboards.SetSize(artboardSize + ArtboardOffset, _scale);
        }

        private void UpdatePosition(bool isBelowMouse)
        {
            var position = transform.localPosition;
            // The mouse position is taken in the parent's local space, because the position being
            // written is local.
            var mousePosition = ((UnityEngine.RectTransform)RectTransform.transform.parent).GetLocalMousePosition();

            if (isBelowMouse)
            {
                // When opening below the cursor, the popup is shifted down by its own height.
                position.y = mousePosition.y - RectTransform.rect.height;
            }
            else
            {
                position.y = mousePosition.y;
            }

            // Centres the popup horizontally on the mouse, clamped to a screen-wide range centred
            // on zero. For example, with a 1920 screen and a 600-wide popup the range is -960 to
            // 360, so a mouse x of 900 gives 600, which is clamped to 360.
            position.x = MathExtensions.Clamp(mousePosition.x - RectTransform.rect.width / 2.0f,
                -ScreenUtil.Size.x / 2.0f,
                ScreenUtil.Size.x - RectTransform.rect.width - ScreenUtil.Size.x / 2.0f);

            RectTransform.SetLocalPositionXY(position);
        }

        public void Hide()
        {
            if (IsVisible)
            {
                SilentHide();
                HideEvent.Dispatch();
            }
        }

        public void SilentHide()
        {
            if (IsVisible)
            {
                IsVisible = false;

                // The artboards borrowed for the preview are given back here. This happens only
                // while the popup is visible, so it runs once per Show.
                _symbol.TakeBackArtboards();
                SelectedArtboard = null;
            }
        }
    }

    /// <summary>
    /// A repeater over artboard data whose child views are SymbolPopupArtboardView. SetSize gives
    /// every view the same frame size and scale.
    /// </summary>
    public class SymbolPopupArtboards : Repeater<Brabedex.Scripts.UI.Artboard>
    {
        public void SetSize(Vector2 containerSize, float artboardScale)
        {
            foreach (SymbolPopupArtboardView artboard in Children)
            {
                artboard.RectTransform.SetSizeWithCurrentAnchors(containerSize);
                artboard.Data.LocalScale = new Vector2(artboardScale, artboardScale);
            }
        }
    }
}
