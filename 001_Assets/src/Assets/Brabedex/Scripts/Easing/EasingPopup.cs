/*
 * Runs the easing editor popup, where a curve is set by two draggable control points or by
 * choosing one of several preset toggles. The control positions are kept as fractions of the curve
 * container's size, and every change is reported through ChangeEvent as EasingData; a null preset
 * means a custom curve. While the popup is visible, preset hotkeys select toggles. A left click
 * outside the popup hides it, and hiding raises HideEvent. SkipClick exempts the next left press
 * from that hide check.
 */
using System;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Easing
{
    public class EasingPopup : RectTransformBehaviour
    {
        private CurveControl _curveControlEnd;
        private CurveControl _curveControlStart;
        private Transform _curveStart;
        private Transform _curveEnd;
        private ToggleGroup _toggleGroup;
        private RectTransform _curveContainer;
        private EasingToggle[] _toggles;
        private EasingPopupCurve _curve;
        /// <summary>
        /// Set by SkipClick. Update calls Use on it before it tests the mouse position, and a true
        /// result skips the outside-click hide for that press.
        /// </summary>
        private readonly Flag _skipClick = new Flag();

        public event Action<EasingPopup> HideEvent;
        public event Action<EasingData> ChangeEvent;

        /// <summary>
        /// Hotkeys are registered when the popup becomes visible. When it is hidden they are
        /// removed and HideEvent is raised. The equality guard means setting the current value
        /// again does nothing.
        /// </summary>
        public override bool IsVisible
        {
            get => gameObject.activeSelf;
            set
            {
                if (IsVisible != value)
                {
                    gameObject.SetActive(value);

                    if (value)
                    {
                        AddHotkeys();
                    }
                    else
                    {
                        RemoveHotkeys();
                        HideEvent.Dispatch(this);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the controls and the container by child name, and the two curve end points
        /// under the container. Awake only runs on an active object, so setting IsVisible to false
        /// here takes the hide branch: it removes hotkeys and raises HideEvent.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _curveControlEnd = transform.GetComponentInChildren<CurveControl>("CurveControlEnd");
            _curveControlStart = transform.GetComponentInChildren<CurveControl>("CurveControlStart");
            _curveContainer = this.GetComponentInChildren<RectTransform>("CurveContainer");
            _curveStart = _curveContainer.Find("CurveStart");
            _curveEnd = _curveContainer.Find("CurveEnd");
            _curve = GetComponentInChildren<EasingPopupCurve>();
            _toggleGroup = GetComponentInChildren<ToggleGroup>();
            _toggles = GetComponentsInChildren<EasingToggle>();

            foreach (var toggle in _toggles)
            {
                toggle.ChangeEvent += OnToggleChange;
            }

            IsVisible = false;
        }

        /// <summary>
        /// First throws InvalidOperationException if no toggle has this preset.
        /// </summary>
        public EasingToggle GetToggle(EasingPreset preset)
        {
            return _toggles.First(t => t.Preset == preset);
        }

        /// <summary>
        /// Toggles report both switching on and switching off. Only switching on applies a preset,
        /// so toggles turned off by the group or by OnCurveChange are ignored.
        /// </summary>
        private void OnToggleChange(EasingToggle toggle)
        {
            if (toggle.Toggle.isOn)
            {
                SetPreset(toggle.Preset);
            }
        }

        public void Update()
        {
            if (MouseButtonExtensions.IsDown(MouseButton.Left))
            {
                if (!_skipClick.Use())
                {
                    if (!RectTransform.ContainsCurrentMousePoint())
                    {
                        IsVisible = false;
                    }
                }
            }

            var pivot = RectTransform.pivot;
            RectTransform.pivot = new Vector2(-1, -1);
            RectTransform.pivot = pivot;
        }

        public void SetPreset(EasingPreset preset)
        {
            SetControls(preset.GetData());
            DispatchChange(preset);
        }

        private void DispatchChange(EasingPreset? preset)
        {
            ChangeEvent.Dispatch(new EasingData(preset, GetControlData(_curveControlStart), GetControlData(_curveControlEnd)));
        }

        /// <summary>
        /// The inverse of GetControlPosition. With a 200 by 100 container, a control at local (60,
        /// 100) gives (0.3, 1), which is the Default preset's end control.
        /// </summary>
        private Vector2 GetControlData(CurveControl control)
        {
            return control.RectTransform.localPosition.Divide(_curveContainer.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot));
        }

        /// <summary>
        /// Scales a fractional control position to container units. With a 200 by 100 container,
        /// (0.5, 1) becomes (100, 100).
        /// </summary>
        public Vector2 GetControlPosition(Vector2 data)
        {
            return data.Multiply(_curveContainer.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot));
        }

        /// <summary>
        /// A dragged control makes the curve custom, so the active toggle is turned off. The
        /// toggle's own event is then ignored by OnToggleChange, and the change is dispatched with
        /// a null preset.
        /// </summary>
        public void OnCurveChange()
        {
            var activeToggle = _toggleGroup.ActiveToggle();
            if (activeToggle != null)
            {
                activeToggle.isOn = false;
            }

            UpdateCurve();
            DispatchChange(null);
        }

        private void UpdateCurve()
        {
            _curve.UpdatePositions(_curveStart, _curveControlStart.transform, _curveControlEnd.transform, _curveEnd);
        }

        /// <summary>
        /// Only x and y take the new position; z keeps the popup's current value.
        /// </summary>
        public void Show(Vector2 position)
        {
            var abstractPosition = RectTransform.position;
            RectTransform.position = abstractPosition.ChangeXY(position);
            IsVisible = true;
            AddHotkeys();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        private void AddHotkeys()
        {
            foreach (var key in ControlsConstants.EasingPreset)
            {
                SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(OnKeyPress, key);
            }
        }

        private void RemoveHotkeys()
        {
            foreach (var key in ControlsConstants.EasingPreset)
            {
                SelfCreatingSingleton<KeyboardHotkeys>.Instance.RemoveListener(OnKeyPress, key);
            }
        }

        /// <summary>
        /// The key's index in ControlsConstants.EasingPreset selects the toggle at the same index,
        /// so the key list must be in the same order as the child toggles and be no longer than
        /// them. Turning the toggle on goes through OnToggleChange to SetPreset.
        /// </summary>
        private void OnKeyPress(Assets.Telriren.UnityUtils.InputProcessing.KeyCombination keyCombination)
        {
            var presetIndex = ControlsConstants.EasingPreset.IndexOf(keyCombination.Key);
            _toggles[presetIndex].Toggle.isOn = true;
        }

        /// <summary>
        /// Clearing the toggles with callbacks has no effect in OnToggleChange. If the data names a
        /// preset, turning its toggle on runs SetPreset, which resets the controls to the preset
        /// and raises ChangeEvent. Custom data matches no toggle and raises no event.
        /// </summary>
        public void SetData(EasingData easingData)
        {
            SetControls(easingData);

            _toggleGroup.SetAllTogglesOff(true);
            var toggle = _toggles.FirstOrDefault(t => t.Preset == easingData.Preset);

            if (toggle != null)
            {
                toggle.Toggle.isOn = true;
            }
        }

        private void SetControls(EasingData easingData)
        {
            SetControlPosition(_curveControlStart, easingData.StartControlPosition);
            SetControlPosition(_curveControlEnd, easingData.EndControlPosition);
            UpdateCurve();
        }

        /// <summary>
        /// Only x and y are replaced, so the control keeps its z.
        /// </summary>
        private void SetControlPosition(CurveControl control, Vector3 value)
        {
            var position = GetControlPosition(value);
            control.RectTransform.localPosition = control.RectTransform.localPosition.ChangeXY(position);
        }

        public void SkipClick()
        {
            _skipClick.SetOn();
        }
    }
}
