/*
 * Export options panel: format toggles, width and height steppers that keep the original aspect
 * ratio, and an event raised when the size changes. Setting OriginalSize caps both steppers at
 * that size and fills them with it. Editing either stepper then recomputes the other from the
 * original ratio. Subclasses relocate the controls by overriding FormatsPath and
 * NumericSteppersPath, which are prefixed to child names.
 */
using System;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Externals.Telriren.UnityUtils.UnityEditor.Utils;
using UnityEngine;

namespace Brabedex.Scripts.Video
{
    public class ExportVideoSettings : BehaviourBase
    {
        public ToggleParts GifToggle { get; private set; }
        public ToggleParts Mp4Toggle { get; private set; }
        protected NumericStepper WidthNumericStepper { get; private set; }
        protected NumericStepper HeightNumericStepper { get; private set; }
        public event Action SizeChangeEvent;
        
        private Vector2 _originalSize;
        
        protected override void Awake()
        {
            base.Awake();
            GifToggle = this.GetComponent<ToggleParts>(FormatsPath + "GifToggle");
            Mp4Toggle = this.GetComponent<ToggleParts>(FormatsPath + "MP4Toggle");
            WidthNumericStepper = InitializeNumericStepper("Width", OnWidthChange);
            HeightNumericStepper = InitializeNumericStepper("Height", OnHeightChange);
            _toggleGroup = GetComponent<ActiveToggleGroup>();
        }

        protected virtual string FormatsPath
        {
            get
            {
                // Empty by default, so the toggles are looked up by direct child paths such as
                // GifToggle.
                return string.Empty;
            }
        }

        protected virtual string NumericSteppersPath
        {
            get
            {
                return string.Empty;
            }
        }

        public string SelectedFormat
        {
            get
            {
                // Reads the Format of the VideoFormatBehaviour on the group's active toggle.
                return _toggleGroup.ActiveToggle.GetComponent<VideoFormatBehaviour>().Format;
            }
        }

        public virtual Vector2 Size
        {
            get
            {
                return new Vector2(WidthNumericStepper.Value.Value, HeightNumericStepper.Value.Value);
            }
        }
        
        private NumericStepper InitializeNumericStepper(string path, Action listener)
        {
            var parent = transform.Find(NumericSteppersPath + path);
            return InitializeNumericStepper(listener, parent);
        }

        protected virtual NumericStepper InitializeNumericStepper(Action listener, Transform parent)
        {
            // Each stepper lives in a child named NumericStepper under the Width or Height node.
            var stepper = parent.GetComponent<NumericStepper>("NumericStepper");
            stepper.ValueChangeEvent += _ => listener();
            return stepper;
        }

        protected override void Start()
        {
            base.Start();
        }

        public Vector2 OriginalSize
        {
            get
            {
                return _originalSize;
            }
            set
            {
                _originalSize = value;
                OnOriginalSizeChange();
            }
        }

        public bool IsOriginalSize
        {
            get
            {
                // Unity's Vector2 equality is approximate, so values that differ by a tiny
                // fraction still count as the original size.
                return Size == _originalSize;
            }
        }
        
        private ActiveToggleGroup _toggleGroup;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            _toggleGroup.RefreshActiveToggle();
        }
        protected virtual void OnOriginalSizeChange()
        {
            // Max is assigned before Value, so the new upper limit is already in place when the
            // stepper receives the original size.
            WidthNumericStepper.Max = (NullableEditorFloat)(float?)_originalSize.x;
            WidthNumericStepper.Value = _originalSize.x;
            
            HeightNumericStepper.Max = (NullableEditorFloat)(float?)_originalSize.y;
            HeightNumericStepper.Value = _originalSize.y;
        }

        protected virtual void OnHeightChange()
        {
            // The stepper value is nullable, so the pattern matches only when a height is set. For
            // example, an original 1920x1080 and a height of 540 give width 540*1920/1080 = 960.
            if (HeightNumericStepper.Value
                *_originalSize.x/_originalSize.y is float width)
            {
                WidthNumericStepper.Value = (int)((float)width).Round();
                DispatchChange();
            }
        }

        protected virtual void OnWidthChange()
        {
            // Mirror of OnHeightChange: with an original 1920x1080, width 1280 gives height
            // 1280*1080/1920 = 720, rounded to a whole number.
            if (WidthNumericStepper.Value
                *_originalSize.y/_originalSize.x is float height)
            {
                HeightNumericStepper.Value = (int)((float)height).Round();
                DispatchChange();
            }
        }

        protected void DispatchChange()
        {
            SizeChangeEvent.Dispatch();
        }
    }
}
