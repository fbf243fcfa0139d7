// Stands in for the New UI Widgets package (not to be had): Combobox, a drop-down list of strings.
// Its ToggleButton (by default the first Button below it outside the list) shows and hides its
// ListView (by default the first ListView below it, hidden at start). Selecting an item in the
// list hides the list and raises OnSelect with the index and the string. While shown, the list lies in
// front of the whole canvas, as a drop-down does; hidden, it is back below the combobox.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ComboboxSelectEvent : UnityEvent<int, string>
    {
    }

    public class Combobox : MonoBehaviour
    {
        [SerializeField] private ListView _listView;
        public Button ToggleButton;
        public ComboboxSelectEvent OnSelect = new ComboboxSelectEvent();

        public ListView ListView
        {
            get
            {
                if (_listView == null)
                {
                    _listView = GetComponentInChildren<ListView>(true);
                }
                return _listView;
            }
        }

        protected virtual void Awake()
        {
            if (ToggleButton == null)
            {
                foreach (Button button in GetComponentsInChildren<Button>(true))
                {
                    if (!button.transform.IsChildOf(ListView.transform))
                    {
                        ToggleButton = button;
                        break;
                    }
                }
            }
            if (ToggleButton != null)
            {
                ToggleButton.onClick.AddListener(ToggleList);
            }
            ListView.OnSelect.AddListener(OnListSelect);
            ListView.gameObject.SetActive(false);
        }

        // A list left open closes with its combobox.
        protected virtual void OnDisable()
        {
            if (ListView != null && ListView.gameObject.activeSelf)
            {
                ShowList(false);
            }
        }

        private void ToggleList()
        {
            ShowList(!ListView.gameObject.activeSelf);
        }

        private void ShowList(bool show)
        {
            ListView.transform.SetParent(show ? GetComponentInParent<Canvas>().transform : transform, true);
            ListView.gameObject.SetActive(show);
        }

        private void OnListSelect(int index, ListViewItem item)
        {
            ShowList(false);
            OnSelect.Invoke(index, ListView.DataSource[index]);
        }
    }
}
