/*
 * The workspace's context menu. It also keeps the item that was clicked and the world point
 * where an inserted or pasted object goes.
 */
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI
{
    public class WorkspaceContextMenu : ContextMenu
    {
        public ItemBase ClickedItem { get; private set; }
        public Vector2 ObjectCreationPosition { get; private set; }

        public void SetData(ItemBase clickedItem, Vector2 objectCreationPosition)
        {
            ClickedItem = clickedItem;
            ObjectCreationPosition = objectCreationPosition;
        }
    }
}
