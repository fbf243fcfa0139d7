/*
 * Heads the bindings view with a combobox for choosing which axis a binding follows. The combobox
 * is hidden at Awake, and Show shows it only for items that move on both axes. Choosing the other
 * entry executes ChangeBindingAxisCommand through the workspace and flips the stored axis.
 */
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;

namespace Assets.Brabedex.Scripts.Bindings
{
    public class BindingsTitle : BehaviourBase
    {
        
        private ButtonComboBox _directionCombobox;
        private BindingsView _bindingsView;

        private Axis _axis;

        protected override void Awake()
        {
            base.Awake();

            _directionCombobox = this.GetComponentInChildren<ButtonComboBox>("DirectionCombobox");
            _directionCombobox.SelectedItemChangeEvent += OnDirectionChange;
            _directionCombobox.gameObject.SetActive(false);
            _bindingsView = GetComponentInParent<BindingsView>();
        }

        public void Show(Rectangle item, Axis axis)
        {
            // Stored before the selected item is set, so if that raises the change event the
            // handler sees matching axes and issues no command.
            _axis = axis;
            bool showCombobox = item.Horizontal != MovementType.Static && item.Vertical != MovementType.Static;
            _directionCombobox.IsVisible = showCombobox;
            if (showCombobox)
            {
                // Entries are added X first, then Y, so SelectedIndex is compared with the axis by
                // casting it.
                var source = new ObservableList<string>();
                source.Add(ScrollExtensions.GetScrollAxisName(Axis.X, item));
                source.Add(ScrollExtensions.GetScrollAxisName(Axis.Y, item));
                _directionCombobox.DataSource = source;
                _directionCombobox.SelectedItem = ScrollExtensions.GetScrollAxisName(axis, item);
            }

        }


        void OnDirectionChange(ButtonComboBox buttonComboBox)
        {
            if (_axis != (Axis) _directionCombobox.SelectedIndex)
            {
                var command = new ChangeBindingAxisCommand(_bindingsView.Workspace);
                _bindingsView.Workspace.ExecuteCommand(command);
                // With only two entries, a differing choice is always the other axis.
                _axis = _axis.Other2D();
            }
        }
    }
}
