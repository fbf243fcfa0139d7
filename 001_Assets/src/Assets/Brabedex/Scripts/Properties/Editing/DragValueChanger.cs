/*
 * Lets the user change a numeric field by pressing on this object and dragging horizontally.
 * Pointer down records the field's value and the mouse position. Each Update during a drag turns
 * horizontal mouse travel into an offset from that start value, clamps it, writes it back to the
 * field and raises ValueChangeEvent. Pointer up or disabling ends the drag, resets the cursor and
 * raises ValueChangeEndEvent. The value field is found through NumericStepper or, if that is
 * unassigned, a sibling IValueControl.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.MouseCursors;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Telriren.Utils;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Properties.Editing
{
    /// <summary>
    /// Step is the value change per DragOffset pixels of travel; DragOffset must be nonzero.
    /// </summary>
    public class DragValueChanger : BehaviourBase, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public event Action<DragValueChanger> ValueChangeEvent;
        public event Action<DragValueChanger> ValueChangeEndEvent;
        public GameObject NumericStepper;
        public float Step = 0.1f;
        public float DragOffset = 1.0f;
        public string TextFormat = "0.0";
        public bool IsRoundMousePosition = true;
        public float? MinValue;
        public float? MaxValue;

        public float? InitialValue { get; private set; } = null;

        private bool _isDragging = false;
        private Vector3 _initialMousePosition;
        private float? _currentValue = null;

        private IValueControl _valueControl;

        /// <summary>
        /// Fetched again whenever NumericStepper points to a different object than the cached
        /// control, or when nothing is cached yet.
        /// </summary>
        private IValueControl ValueControl
        {
            get
            {
                if (((MonoBehaviour) _valueControl)?.gameObject != NumericStepper)
                {
                    _valueControl = NumericStepper.GetComponent<IValueControl>();
                }
                return _valueControl;
            }
        }
        
        public float? CurrentValue
        {
            get { return _currentValue; }
            set
            {
                // Clamping comes before the comparison, so a drag held past a bound raises no
                // further events.
                value = value.HasValue ? Maths.Clamp(value.Value, MinValue, MaxValue) : (float?) null;
                if (_currentValue != value)
                {
                    _currentValue = value;
                    ValueControl.Value = value;
                    ValueChangeEvent.Dispatch(this);
                }
            }
        }

        private float? FloatInputValue
        {
            get { return ValueControl.Value; }
        }

        protected override void Awake()
        {
            base.Awake();
            
            if (NumericStepper == null)
            {
                _valueControl = this.GetComponentInSibling<IValueControl>();
                if (_valueControl == null)
                {
                    throw new Exception("NumericStepper is null " + transform.GetFullPath());
                }
                NumericStepper = ((MonoBehaviour) _valueControl).gameObject;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!gameObject.IsInteractable() || eventData.button != ControlsConstants.MainButton)
            {
                return;
            }
            
            // InitialValue is recorded even when the field is empty, but no drag starts then.
            InitialValue = FloatInputValue;
            if (!FloatInputValue.HasValue)
            {
                return;
            }

            _isDragging = true;
            _initialMousePosition = Input.mousePosition;
            // Set on the backing field so starting a drag neither writes to the control nor raises
            // ValueChangeEvent.
            _currentValue = InitialValue;
        }

        public void Update()
        {
            if (_isDragging)
            {
                var delta = Input.mousePosition.x - _initialMousePosition.x;
                if (IsRoundMousePosition)
                {
                    delta = delta.Round();
                }
                // Example: Step 0.1, DragOffset 1, a rounded move of 23 px gives an offset of 2.3,
                // so a start value of 5 becomes 7.3 before clamping.
                var offset = delta / DragOffset * Step;
                CurrentValue = InitialValue + offset;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            EndDrag();
        }

        /// <summary>
        /// ValueChangeEndEvent fires only if a drag was in progress; otherwise this only clears the
        /// flag.
        /// </summary>
        private void EndDrag()
        {
            if (_isDragging)
            {
                Cursors.Current = null;
                ValueChangeEndEvent.Dispatch(this);
            }

            _isDragging = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!gameObject.IsInteractable())
            {
                return;
            }
            Cursors.Current = Cursors.DragValue;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // During a drag the drag cursor stays while the pointer is outside; EndDrag resets it.
            if (!_isDragging)
            {
                Cursors.Current = null;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EndDrag();
        }
    }
}
