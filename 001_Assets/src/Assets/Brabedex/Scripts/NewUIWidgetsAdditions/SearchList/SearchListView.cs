/*
 * A searchable list of strings: choosing a string raises SelectItemEvent.
 */
using System;
using UIWidgets;

namespace Assets.Brabedex.Scripts.NewUIWidgetsAdditions.SearchList
{
    public class SearchListView : ListViewSearch<ListViewStringComponent, string>
    {
        public event Action<string> SelectItemEvent;

        protected override void Awake()
        {
            base.Awake();
            ListView.OnSelectObject.AddListener(OnSelectItem);
        }

        public void Clear()
        {
            // Setting the text fires the input's change listener, which shows the full list again.
            Input.text = string.Empty;
        }

        public void Select()
        {
            Input.ActivateInputField();
        }

        protected override ListViewCustom<ListViewStringComponent, string> GetListView()
        {
            // Inactive children are searched too.
            return GetComponentInChildren<ListView>(true);
        }

        protected override bool ContainsSearchTerm(string item, string searchTerm)
        {
            // Case-insensitive substring match: "Art" matches both "Artboard 1" and "my art".
            return item.IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void OnSelectItem(int index)
        {
            // The index points into the filtered list being shown, so the event carries the string
            // that was actually chosen.
            SelectItemEvent?.Invoke(ListView.DataSource[index]);
        }
    }
}
