/*
 * One kind of item that ItemsCreator can place. Each kind supplies the cursor shown while placing,
 * creation at a clicked position under a parent after a sibling, and creation at once without
 * placement.
 */
using static Assets.Brabedex.Scripts.MouseCursors.Cursors;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts
{
    public abstract class ItemCreatorProcessorBase
    {
        public abstract CursorData Cursor { get; }

        public abstract void CreateItem(Workspace workspace, ItemBase parent, ItemBase addAfter, Vector2 position);
        
        public abstract void CreateImmediate(Workspace workspace);
    }
}
