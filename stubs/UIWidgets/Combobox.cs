// Stands in for the New UI Widgets package (not to be had): Combobox, a drop-down list of strings.
// Its ToggleButton (by default the first Button below it outside the list) shows and hides its
// ListView (by default the first ListView below it, hidden at start). Selecting an item in the
// list hides the list and raises OnSelect with the index and the string.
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

        private void ToggleList()
        {
            ListView.gameObject.SetActive(!ListView.gameObject.activeSelf);
        }

        private void OnListSelect(int index, ListViewItem item)
        {
            ListView.gameObject.SetActive(false);
            OnSelect.Invoke(index, ListView.DataSource[index]);
        }
    }
}
