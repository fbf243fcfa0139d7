/*
 * Preview container for text items. OptimizeItem turns off the text input's raycasting and the
 * input component itself. OnActionsRestored colours an Image on items that have actions with the
 * blank colour, and a shared Arial font is created on the first Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Scripts.TextWorkspaceItem;

namespace Assets.Brabedex.Scripts.Preview
{
    public class TextItemPreviewContainer : ItemPreviewContainer
    {
        /// <summary>
        /// Shared by every instance; it is made once, on the first Awake that finds it unset.
        /// </summary>
        private static Font _defaultFont;

        private TextItem TextItem
        {
            get { return (TextItem) Item; }
        }

        protected override void Awake()
        {
            base.Awake();

            if (_defaultFont == null)
            {
                _defaultFont = new Font("Arial");
            }
        }
        
        protected override void OptimizeItem()
        {
            base.OptimizeItem();

            // Stops pointer hits on the text and disables the input field in the preview.
            TextItem.Input.textComponent.raycastTarget = false;
            TextItem.Input.enabled = false;
        }

        protected override void OnPropertiesRestored(ItemBase item)
        {
            base.OnPropertiesRestored(item);
            
            OnPropertiesRestoredPlatform();
        }

        private void OnPropertiesRestoredPlatform()
        {
        }

        protected override void OnActionsRestored(ItemBase obj)
        {
            base.OnActionsRestored(obj);

            // Only items with at least one action get the Image and its colour.
            if (!Item.Actions.IsEmpty())
            {
                Item.gameObject.ForceComponent<Image>().color = WorkspaceConstants.BlankColor;
            }
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        public override void ResetItem()
        {
            base.ResetItem();
        }
    }
}
