/*
 * Container that marks its symbol item's artboard dirty whenever the item's symbol data changes.
 * It subscribes in Awake and unsubscribes in OnDestroy. ResetItem refreshes the item through
 * ItemUtil, selection is always off, and Refresh does nothing.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Brabedex.Scripts.Containers.Edit
{
    public class SymbolItemInternalContainer : BehaviourBase, IItemContainer, IRefreshContainer
    {
        public bool IsSelectionEnabled => false;

        private SymbolItem _item;
        protected override void Awake()
        {
            base.Awake();
            _item = GetComponent<SymbolItem>();
            _item.SymbolData.ChangeEvent += OnSymbolChange;
        }

        private void OnSymbolChange(SymbolData obj)
        {
            _item.SetArtboardDirty();
        }

        public void DestroyContainer()
        {
            // Destroys only this component, not the game object that holds the item.
            Destroy(this);
        }

        public void Refresh()
        {
            
        }

        public void ResetItem()
        {
            ItemUtil.RefreshSymbolItem(_item);
        }

        public override void OnDestroy()
        {
            // Unsubscribing keeps the symbol data from calling into a destroyed component.
            _item.SymbolData.ChangeEvent -= OnSymbolChange;
            base.OnDestroy();
        }
    }
}
