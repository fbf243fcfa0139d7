/*
 * A ButtonComboBox that lists every MovementType by name, holds an optional selected type, and
 * adds Messages.DropdownText to its label. Start fills DataSource from the enum and pushes the
 * current type into SelectedItem. Picking a row maps its index back to a MovementType before the
 * base class updates the item and raises its event. A null SelectedType shows empty text with no
 * selection.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityUtils.Extensions;
using UIWidgets;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class DragComboBox : ButtonComboBox
    {
        /// <summary>
        /// The rows are listed in this order, so a row index maps straight back to a type.
        /// </summary>
        private static readonly List<MovementType> MovementTypes = EnumUtil.GetValues<MovementType>();

        private MovementType? _selectedType = MovementType.Static;

        protected override void Start()
        {
            base.Start();

            DataSource = new ObservableList<string>(MovementTypes
                .Select(t => t.ToString()), true);

            // Reached only if a caller set null before Start. In that case Start falls back to
            // Static.
            if (!SelectedType.HasValue)
            {
                SelectedType = MovementType.Static;
            }

            // Needed because the SelectedType setter skips RefreshSelectedItem when the value is
            // unchanged, and the field already holds Static from its initializer.
            RefreshSelectedItem();
        }

        public MovementType? SelectedType
        {
            get { return _selectedType; }
            set
            {
                if (_selectedType != value)
                {
                    _selectedType = value;
                    RefreshSelectedItem();
                }
            }
        }

        protected override void RefreshLabel()
        {
            // Adds the dropdown suffix after the item text. If SelectedItem is null, only the
            // suffix is shown.
            Label.text = SelectedItem + Messages.DropdownText;
        }

        private void RefreshSelectedItem()
        {
            if (SelectedType != null)
            {
                SelectedItem = SelectedType.ToString();
            }
            else
            {
                SetText(string.Empty);
            }
        }

        protected override void OnComboBoxSelect(int index, string arg1)
        {
            // Uses the index argument, while the base reads the list's SelectedIndex; both are
            // expected to name the same row.
            SelectedType = MovementTypes[index];
            base.OnComboBoxSelect(index, arg1);
        }
    }
}
