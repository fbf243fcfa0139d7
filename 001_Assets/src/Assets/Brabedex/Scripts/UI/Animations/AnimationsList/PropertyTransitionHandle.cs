/*
 * Drives the timeline bar for one property animation. The bar's x is the start time and its width
 * is the duration, both converted through TransitionConstants.PixelsInSecond. Setting Data
 * subscribes to the item's change event, and RefreshValues copies start, length, preset name and
 * duration mode onto the bar. Dragging the whole bar or either EasingBorder child changes only the
 * visuals until a border drag ends, when DispatchChange writes start and end times back to the
 * data. The borders, separator, border mask and infinite marker are child objects looked up by
 * name in Awake, so Awake must run before any other member is used.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Tweens;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityUtils.Events.Listeners;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.UI.Animations.AnimationsList;
using Brabedex.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
    public class PropertyTransitionHandle : PropertyTransitionHandleBase, IRectTransformDimensionChange, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Width used when the transition has no duration, equal to 0.3 seconds of timeline; the
        /// infinite marker is also placed here.
        /// </summary>
        private static readonly float DefaultWidth = TransitionConstants.PixelsInSecond*0.3f;
        /// <summary>
        /// Smallest gap in pixels kept between the left and right border. At 0 the borders may
        /// meet, and the same value is the first argument given to SnappingUtil.GetClosest.
        /// </summary>
        private const float MinDistance = 0f;
        private EasingBorderMask _leftBorderMask;
        private EasingBorder _rightBorder;
        private Image _borderInfinite;

        private Text _text;
        /// <summary>
        /// Measured width of the full label, cached so FixText can test the fit on every resize
        /// without measuring again.
        /// </summary>
        private float _textWidth;
        private string _presetName;
        private bool _hasDuration;

        public event Action ClickEvent;
        public EasingBorder LeftBorder { get; private set; }

        public event Action<PropertyTransitionHandle, AnimationPropertyListData> ChangeEvent;

        private AnimationPropertyListData _data;
        private Image _separator;

        public string PresetName
        {
            get { return _presetName; }
            set
            {
                // Only a real change rebuilds the label, measures it and reruns the fit check, so
                // repeated refreshes with the same preset do no text layout.
                if (_presetName != value)
                {
                    _presetName = value;
                    _text.text = value + Messages.DropdownText;
                    _textWidth = _text.GetTextWidth();
                    OnRectTransformDimensionChange();
                }
            }
        }

        public bool IsSelected
        {
            set
            {
                // RightBorder is found by the base class under the same child name as
                // _rightBorder, so both borders take the selection state.
                LeftBorder.IsSelected = value;
                RightBorder.IsSelected = value;
            }
        }

        public bool HasDuration
        {
            get { return _hasDuration; }
            set
            {
                // Without a duration, the right border and label are hidden, the infinite marker
                // is shown and the bar falls back to DefaultWidth. RefreshValues sets Duration
                // before this, so a bar without duration always ends at DefaultWidth.
                _hasDuration = value;
                _rightBorder.IsVisible = value;
                _borderInfinite.gameObject.SetActive(!value);
                _text.gameObject.SetActive(value);
                if (!value)
                {
                    Width = DefaultWidth;
                }
            }
        }

        public AnimationPropertyListData Data
        {
            get { return _data; }
            set
            {
                // Moves the change subscription from the old item to the new one, so only the
                // bound item refreshes this bar. A null value leaves the bar unbound, and
                // RefreshValues then does nothing.
                if (_data != null)
                {
                    _data.ChangeEvent -= OnChange;
                }

                _data = value;
                if (_data != null)
                {
                    _data.ChangeEvent += OnChange;
                }

                RefreshValues();
            }
        }

        protected override void StartDrag(Vector2 pressPosition)
        {
            base.StartDrag(pressPosition);
            // Whole-bar drags are mirrored to the panel's PropertiesDragger: StartDrag here, the
            // current start time on each step, and EndDrag on release.
            AnimationPanel.PropertiesDragger.StartDrag(this);
        }

        protected override void OnDrag()
        {
            base.OnDrag();
            // Passes the bar's left edge in seconds; x = 2 * PixelsInSecond gives 2.
            AnimationPanel.PropertiesDragger.Drag(SizeToDuration(RectTransform.localPosition.x));
        }

        protected override void OnEndDrag()
        {
            base.OnEndDrag();
            AnimationPanel.PropertiesDragger.EndDrag();
        }

        /// <summary>
        /// Position comes from StartTime and width from EndTime minus StartTime. With StartTime 1
        /// and EndTime 2.5, the bar sits at 1 * PixelsInSecond and is 1.5 * PixelsInSecond wide.
        /// </summary>
        private void RefreshValues()
        {
            if (Data == null)
            {
                return;
            }

            RectTransform.localPosition = RectTransform.localPosition.Change(Data.ProtpertyTransition.StartTime * TransitionConstants.PixelsInSecond);
            Duration = Data.ProtpertyTransition.EndTime - Data.ProtpertyTransition.StartTime;
            PresetName = Data.ProtpertyTransition.EasingData.Preset.GetName();
            HasDuration = Data.HasDuration;
        }

        private void OnChange()
        {
            RefreshValues();
        }

        protected override void Awake()
        {
            base.Awake();
            Vertical = false;
            _text = GetComponentInChildren<Text>();

            // _text must already be found here, because the PresetName setter writes to it and
            // measures it.
            PresetName = EasingPresetNames.Default;

            LeftBorder = this.GetComponentInChildren<EasingBorder>("EasingBorderLeft");
            _leftBorderMask = this.LeftBorder.GetComponent<EasingBorderMask>();
            _rightBorder = this.GetComponentInChildren<EasingBorder>("EasingBorderRight");

            // While a border moves, FixLeftPosition or FixRightPosition reshapes the bar.
            // DispatchChange runs only on release, so the data changes once per border drag.
            LeftBorder.DragEvent += FixLeftPosition;
            _rightBorder.DragEvent += FixRightPosition;

            _separator = GetComponentInChildren<Image>("Separator");
            // The separator starts hidden; RefreshSeparator shows it only when the bar is no wider
            // than the left border.
            _separator.gameObject.SetActive(false);

            LeftBorder.EndDragEvent += DispatchChange;
            _rightBorder.EndDragEvent += DispatchChange;

            _borderInfinite = GetComponentInChildren<Image>("BorderInfinite");
            _borderInfinite.gameObject.SetActive(false);
            // The infinite marker sits where the bar ends when HasDuration is false.
            _borderInfinite.rectTransform.SetLocalPosition(DefaultWidth);
        }

        private void DispatchChange(DragAndDropperBase obj)
        {
            // Reads the start time back from the bar's x and adds Duration for the end. A bar at x
            // = 3 * PixelsInSecond with Duration 0.5 stores 3 and 3.5.
            Data.ProtpertyTransition.StartTime = SizeToDuration(RectTransform.localPosition.x);
            Data.ProtpertyTransition.EndTime = Data.ProtpertyTransition.StartTime + Duration;

            ChangeEvent.Dispatch(this, _data);
        }

        protected override void TrySnap()
        {
            // The offset is in seconds, so it is converted to pixels before being added to x. A
            // null offset leaves the bar where it is.
            var offset = GetClosestOffset();
            if (offset != null)
            {
                RectTransform.SetLocalPosition(RectTransform.localPosition.x + DurationToSize((float) offset));
            }
        }

        private float? GetClosestOffset()
        {
            var leftOffset = LeftBorder.GetSnapTimeOffset();
            // A bar without duration snaps by its left border only; the owning row's data decides
            // whether the right border takes part.
            if (!View.Data.HasDuration)
            {
                return leftOffset;
            }

            var rightOffset = _rightBorder.GetSnapTimeOffset();
            // Either border offset may be null, and GetClosest chooses between the two.
            return SnappingUtil.GetClosest(MinDistance, leftOffset, rightOffset);
        }

        protected override void SetTargetPosition(Vector2 position)
        {
            // The drag target is clamped so the bar cannot start before time zero.
            position.x = position.x.Max(0);
            base.SetTargetPosition(position);
        }


        public void OnRectTransformDimensionChange()
        {
            FixText();
        }

        private void FixText()
        {
            if (_text != null)
            {
                // The cached width is divided by the canvas scale factor to compare in the text
                // rect's units. At scale 2, a 200-pixel label needs a 100-unit rect to be shown in
                // full; otherwise only the dropdown character is shown.
                if (_textWidth/CanvasUtil.Canvas.scaleFactor > _text.rectTransform.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot).x)
                {
                    _text.text = Messages.DropdownChar.ToString();
                }
                else
                {
                    _text.text = _presetName + Messages.DropdownText;
                }
            }
        }

        private void FixLeftPosition()
        {
            // Keeps the left border between timeline zero (minus the bar's x) and the right
            // border. Example: with the bar at x = 50, a border dragged to -80 clamps to -50.
            var position = LeftBorder.RectTransform.localPosition.x.Clamp(-RectTransform.localPosition.x, _rightBorder.RectTransform.localPosition.x - MinDistance);

            LeftBorder.RectTransform.localPosition =
                LeftBorder.RectTransform.localPosition.Change(position);
            if (HasDuration)
            {
                float distance = GetDistanceBetweenBorders();
                RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, distance);
            }

            // The whole bar moves by the border's offset, and the border is reset to 0, so the
            // bar's x stays its start time; in the example the bar moves to 0.
            RectTransform.localPosition = RectTransform.localPosition.Add(position);
            LeftBorder.RectTransform.SetLocalPosition(0);
            RefreshSeparator();
        }

        protected override void OnWidthChange()
        {
            base.OnWidthChange();
            // Any width change realigns the right border and rechecks whether the label fits.
            FixRightPosition();
            FixText();
        }

        private void FixRightPosition()
        {
            // Holds the right border at least MinDistance to the right of the left border.
            float distanceDefined = Math.Max(_rightBorder.RectTransform.localPosition.x,
                                             LeftBorder.RectTransform.localPosition.x + MinDistance);
            _rightBorder.RectTransform.localPosition =
                _rightBorder.RectTransform.localPosition.Change(distanceDefined);

            float distance = GetDistanceBetweenBorders();
            float delta = distance - RectTransform.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot).x;
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, distance);
            // Sizes the rect to the border gap, then moves the border back by the growth. For
            // example, a gap of 120 with an old size of 100 sets the size to 120 and moves the
            // border 20 to the left.
            _rightBorder.RectTransform.localPosition =
                _rightBorder.RectTransform.localPosition.Add(-delta);
            RefreshSeparator();
        }

        private void RefreshSeparator()
        {
            // The separator is shown at the middle of the bar when the bar is no wider than the
            // left border. The left border's mask is refit to the width in every case.
            if (Width <= LeftBorder.RectTransform.rect.width)
            {
                _separator.gameObject.SetActive(true);
                _separator.rectTransform.SetLocalPosition(Width/2);
            }
            else
            {
                _separator.gameObject.SetActive(false);
            }
            _leftBorderMask.RefreshMask(Width);
        }

        private float GetDistanceBetweenBorders()
        {
            // Gap between the borders in pixels. FixLeftPosition keeps the left border at 0, so
            // this is normally the right border's x.
            return _rightBorder.RectTransform.localPosition.x - LeftBorder.RectTransform.localPosition.x;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Raises ClickEvent only for a click on the label itself that is not part of a drag.
            if (eventData.pointerCurrentRaycast.gameObject == _text.gameObject && !eventData.dragging)
            {
                ClickEvent.Dispatch();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // While the workspace drag key is held, press and release are forwarded up the parent
            // hierarchy instead of being handled here, matching OnBeginDrag in the base class.
            if (AnimationPanel.Workspace.IsDraggingPressed)
                this.ExecuteParentHierarchy(eventData, ExecuteEvents.pointerDownHandler);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (AnimationPanel.Workspace.IsDraggingPressed)
            {
                this.ExecuteParentHierarchy(eventData, ExecuteEvents.pointerUpHandler);
            }
        }
    }
}
