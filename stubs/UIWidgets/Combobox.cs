// Stands in for the New UI Widgets package (not to be had): Combobox, a drop-down list of strings.
// Its ToggleButton (by default the first Button below it outside the list) shows and hides its
// ListView (by default the first ListView below it, hidden at start). Selecting an item in the
// list hides the list and raises OnSelect with the index and the string. While shown, the list stands
// over everything: it is the last child of the root canvas, at its place on screen, until it hides.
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
        private Transform _listParent;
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
            ShowList(!ListView.gameObject.activeSelf);
        }

        private void ShowList(bool show)
        {
            Transform list = ListView.transform;
            if (show && _listParent == null)
            {
                _listParent = list.parent;
                list.SetParent(GetComponentInParent<Canvas>().rootCanvas.transform, true);
            }
            else if (!show && _listParent != null)
            {
                list.SetParent(_listParent, true);
                _listParent = null;
            }
            ListView.gameObject.SetActive(show);
        }

        protected virtual void OnDisable()
        {
            ShowList(false);
        }

        private void OnListSelect(int index, ListViewItem item)
        {
            ShowList(false);
            OnSelect.Invoke(index, ListView.DataSource[index]);
        }
    }
}
