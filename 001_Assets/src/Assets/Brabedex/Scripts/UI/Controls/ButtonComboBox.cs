/*
 * Combines a Button and a UIWidgets Combobox found among the children into one string picker whose
 * button label shows the chosen item. Awake calls Initialize, and the Interactable accessors call
 * it as well, so the parts are found even when they are used first. Picking a row copies the
 * list's item into SelectedItem and SelectedIndex, clears the list's own selection and then
 * dispatches SelectedItemChangeEvent. SelectedItem and SelectedIndex keep each other in step
 * through DataSource.
 */
using System;
using UIWidgets;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class ButtonComboBox : RectTransformBehaviour
    {
        public Button Button { get; private set; }
        protected Combobox Combobox { get; private set; }
        protected Text Label { get; private set; }
        public bool Interactable
        {
            get { Initialize(); return Button.interactable; }
            set { Initialize(); Button.interactable = value; }
        }
        /// <summary>
        /// -1 means no entry of DataSource is chosen. SetText also sets it back to -1.
        /// </summary>
        private int _selectedIndex = -1;
        private string _selectedItem;

        public event Action<ButtonComboBox> SelectedItemChangeEvent;

        public string SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    // IndexOf gives -1 for a string that is not in DataSource, so free text can
                    // still be shown as the selected item. Assigning the current string again does
                    // nothing.
                    _selectedIndex = DataSource.IndexOf(_selectedItem);
                    RefreshLabel();
                }
            }
        }

        public void SetText(string value)
        {
            // Shows arbitrary text with no selection. Because SelectedItem becomes null, assigning
            // the previous string again afterwards counts as a change and refreshes the label.
            _selectedIndex = -1;
            _selectedItem = null;
            Label.text = value;
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                // The value must be a valid index into DataSource. When the string differs from
                // the current one, the SelectedItem setter recomputes the index with IndexOf, so
                // with duplicates it lands on the first match: ["A","B","A"] with "B" selected and
                // index 2 set ends at 0.
                SelectedItem = DataSource[_selectedIndex];
            }
        }

        public ObservableList<string> DataSource
        {
            get { return Combobox.ListView.DataSource; }
            set
            {
                Combobox.ListView.DataSource = value;
            }
        }

        public ListView ListView
        {
            get { return Combobox.ListView; }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        // Also run by a parent that sets the combo box up before it wakes.
        protected override void DoInitialize()
        {
            base.DoInitialize();

            Button = GetComponentInChildren<Button>();
            Combobox = GetComponentInChildren<Combobox>();
            Label = Button.GetComponentInChildren<Text>();

            Combobox.OnSelect.AddListener(OnComboBoxSelect);

            // SelectedItem is null until something is chosen, so the label starts empty.
            RefreshLabel();
        }

        protected virtual void RefreshLabel()
        {
            Label.text = SelectedItem;
        }

        protected virtual void OnComboBoxSelect(int index, string arg1)
        {
            // Reads the list's own SelectedIndex rather than the index argument.
            SelectedItem = Combobox.ListView.DataSource[Combobox.ListView.SelectedIndex];
            // Must come after the SelectedItem assignment, because that setter overwrites
            // _selectedIndex with IndexOf's first match.
            _selectedIndex = Combobox.ListView.SelectedIndex;
            // Resets the list's selection to none, so the choice is held only in this control's
            // fields.
            Combobox.ListView.SelectedIndex = -1;
            // Listeners run after both fields and the label have been updated.
            SelectedItemChangeEvent.Dispatch(this);
        }
    }
}
