/*
 * The library panel: lists the document's symbols and opens a symbol for editing.
 */
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Telriren.UnityUtils.UI;
using UIWidgets;

namespace Assets.Brabedex.Scripts.Library
{
    public class LibraryView : RectTransformBehaviour
    {
        private SymbolsListView _list;

        public Workspace Workspace { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Workspace = transform.root.GetComponentInChildren<Workspace>();
            _list = GetComponentInChildren<SymbolsListView>(true);
        }

        protected override void Start()
        {
            base.Start();
            Workspace.Symbols.ChangedEvent += Refresh;
            Refresh();
        }

        public void EditSymbol(SymbolData symbol)
        {
            Workspace.SymbolsContoller.RunEditSymbolCommand(symbol);
        }

        private void Refresh()
        {
            _list.DataSource = new ObservableList<SymbolData>(Workspace.Symbols.Symbols);
        }
    }
}
