/*
 * Item container for the preview in which selection is always disabled. Destroying the container
 * and adding transitions do nothing, and a remove transition is treated as impossible and throws.
 */
using System;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using Brabedex.Scripts.Containers;

namespace Brabedex.Scripts.PreviewApp.ItemsProcessing {
    public class MirrorContainer : RectTransformBehaviour, 
        IItemContainer {
        
        public bool IsSelectionEnabled { get => false; }
        
        public void DestroyContainer() {
        }
        
        public void OnAddTransition(ItemActionBase itemAction) {
            
        }

        public void OnRemoveTransition(ItemActionBase itemAction) {
            throw new Exception("Should never occur");
        }
    }
}
