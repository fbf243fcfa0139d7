/*
 * One row of the symbol library list, showing the symbol's name in an input field that also serves
 * as the rename editor. Awake caches the parent library, list view and icon and hooks end-of-edit,
 * while OnDataSet fills in the name and subscribes to name changes, which RemoveDataListeners
 * removes. A main-button double click opens the symbol for editing, a context-button press selects
 * the row, and a main-button press outside a selected row deselects it. Rename unlocks the field;
 * committing a different name asks the symbols controller to replace the symbol and restores the
 * old name if that fails.
 */
using System.Threading.Tasks;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.List
{
    public class SymbolListViewItem : ListViewItem<SymbolData>, IPointerDownHandler
    {
        private const int EditSymbolClickCount = 2;
        
        public ButtonIcon Icon { get; private set; }
        public Text Text => _inputField.textComponent;

        private LibraryView _library;
        private SymbolsListView _listView;
        private InputField _inputField;
        private RectTransform _rectTransform;
        /// <summary>
        /// The counter is created with 0.5 and is fed the frame delta time from Update.
        /// </summary>
        private readonly ClickCounter _clickCounter = new ClickCounter(0.5f);

        protected override void Awake()
        {
            base.Awake();
            
            Initialize();

            _library = GetComponentInParent<LibraryView>();
            _listView = GetComponentInParent<SymbolsListView>();
            _rectTransform = (RectTransform) transform;
            
            Icon = this.GetComponentInChildren<ButtonIcon>("Icon");
            
            _inputField.onEndEdit.AddListener(text => OnInputEndEdit(text));
        }

        private Workspace Workspace => _library.Workspace;

        /// <summary>
        /// Both Awake and OnDataSet call this, so whichever runs first finds the field and the null
        /// check skips a second lookup.
        /// </summary>
        private void Initialize()
        {
            if (_inputField == null)
                _inputField = GetComponentInChildren<InputField>();
        }

        public void Update()
        {
            // Deselection needs three things at once: the main button going down, this row
            // selected, and the pointer outside the row's rect.
            if (ControlsConstants.MainButton.IsDown() && _listView.IsSelected(Index) &&
                !_rectTransform.ContainsCurrentMousePoint())
            {
                _listView.Deselect(Index);
            }
            
            _clickCounter.UpdateWithDeltaTime();
        }

        protected override void OnDataSet(SymbolData data)
        {
            Initialize();
            RefreshName();
            // Removed again in RemoveDataListeners, so a reused row stops reacting to the name
            // changes of its previous symbol.
            Data.NameChangeEvent += OnNameChanged;
        }

        private void RefreshName()
        {
            _inputField.text = Data.Name;
        }

        protected override void RemoveDataListeners(SymbolData data)
        {
            base.RemoveDataListeners(data);
            data.NameChangeEvent -= OnNameChanged;
        }

        private void OnNameChanged(SymbolData obj)
        {
            RefreshName();
        }

        private async Task OnInputEndEdit(string text)
        {
            // The field is locked again on every end of edit, including when the name is unchanged
            // and the method returns early.
            _inputField.interactable = false;
            if (text == Data.Name)
                return;
            
            // ReplaceSymbol returning false means the rename was not applied, so the field goes
            // back to the symbol's current name.
            if (!await Workspace.SymbolsContoller.ReplaceSymbol(Data, text))
            { 
                _inputField.text = Data.Name;
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            if (eventData.button == ControlsConstants.MainButton)
            {
                _clickCounter.Click();

                // The symbol opens only when the count is exactly 2.
                if (_clickCounter.ClickCount == EditSymbolClickCount)
                {
                    _library.EditSymbol(Data);
                }
            }
        }

        public void Rename()
        {
            _inputField.interactable = true;
            _inputField.Select();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == ControlsConstants.ContextButton)  
                _listView.Select(Index);
        }
    }
}
