/*
 * The library panel: lists the document's symbols, opens a symbol for editing and deletes the
 * selected symbols with the delete keys.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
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
            // Takes the first Workspace found under this object's root.
            Workspace = transform.root.GetComponentInChildren<Workspace>();
            _list = GetComponentInChildren<SymbolsListView>(true);
        }

        protected override void Start()
        {
            base.Start();
            // Rebuilt on every change of the workspace's symbols, and once now, so symbols that
            // existed before subscribing are shown.
            Workspace.Symbols.ChangedEvent += Refresh;
            Refresh();
        }

        public void Update()
        {
            // Delete keys act only with a symbol selected in the list and hotkeys not blocked;
            // deletion goes through the workspace's symbols controller.
            if (ControlsConstants.DeleteKeys.IsAnyKeyDown() && _list.SelectedIndicies.Count > 0 && !Workspace.Selection.IsHotkeysBlocked)
            {
                Workspace.SymbolsContoller.DeleteSymbols(_list.SelectedItems);
            }
        }

        public void EditSymbol(SymbolData symbol)
        {
            // Editing goes through the same controller, as a command.
            Workspace.SymbolsContoller.RunEditSymbolCommand(symbol);
        }

        private void Refresh()
        {
            // Replaces the whole data source on each refresh rather than editing it in place.
            _list.DataSource = new ObservableList<SymbolData>(Workspace.Symbols.Symbols);
        }
    }
}
