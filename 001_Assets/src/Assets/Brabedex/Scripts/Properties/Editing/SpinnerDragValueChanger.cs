/*
 * Sets up drag editing of an integer Spinner: it adds a SpinnerValue adapter beside it and keeps
 * Step at 1 or more.
 */
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Properties.Editing
{
    public class SpinnerDragValueChanger : DragValueChanger
    {
        protected override void Awake()
        {
            Step = MathExtensions.Max(Step, 1);
            
            // This must run before base.Awake, which looks for a sibling IValueControl.
            this.GetComponentInSibling<Spinner>().gameObject.ForceComponent<SpinnerValue>();
            
            base.Awake();
        }
    }
}
