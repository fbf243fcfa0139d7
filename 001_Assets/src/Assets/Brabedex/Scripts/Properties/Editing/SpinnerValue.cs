/*
 * Exposes a Spinner's integer value as the nullable float IValueControl that DragValueChanger
 * drives. Setting it requires a value and truncates toward zero, so 2.9 becomes 2 and -2.9 becomes
 * -2.
 */
using Assets.Externals.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Telriren.UnityTools.Behaviour;
using UIWidgets;

namespace Assets.Brabedex.Scripts.Properties.Editing
{
    public class SpinnerValue : BehaviourBase, IValueControl
    {
        
        private Spinner _spinner;
        protected override void Awake()
        {
            base.Awake();
            _spinner = GetComponent<Spinner>();
        }

        public float? Value
        {
            get { return _spinner.Value; }
            set { _spinner.Value = (int) value.Value; }
        }
    }
}
