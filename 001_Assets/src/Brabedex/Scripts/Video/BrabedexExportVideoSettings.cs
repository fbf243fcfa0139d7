/*
 * Adjusts the base export settings in three ways: dragging a stepper's label also fires that
 * stepper's listener, width and height lose any maximum after the original size changes, and MP4
 * is preselected at start.
 */
using Assets.Externals.Telriren.UnityUtils.UnityEditor.Utils;
using Assets.Brabedex.Scripts.Properties.Editing;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.Video
{
    public class BrabedexExportVideoSettings : ExportVideoSettings
    {
        protected override NumericStepper InitializeNumericStepper(System.Action listener, Transform parent)
        {
            parent.GetComponent<DragValueChanger>("Label").ValueChangeEvent += c => listener();

            return base.InitializeNumericStepper(listener, parent);
        }

        protected override void OnOriginalSizeChange()
        {
            base.OnOriginalSizeChange();
            // Runs after the base handler, so any maximum it set is cleared and width and height
            // are left unbounded.
            WidthNumericStepper.Max = (NullableEditorFloat) default(float?);
            HeightNumericStepper.Max = (NullableEditorFloat) default(float?);
        }

        protected override void Start()
        {
            base.Start();
            Mp4Toggle.Toggle.isOn = true;
        }
    }
}
