/*
 * Turns one imported layer into a workspace item and makes that step undoable. Execute builds the
 * item on its first run only, choosing an artboard, rectangle or text item from the layer's
 * matching type. It then attaches the item to its parent, applies the layer's properties, runs the
 * image resource step for rectangles and applies masking. Undo reverses the resource step and
 * detaches the item but keeps it, so a later Execute reattaches the same instance.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.SyncImport;
using Brabedex.Scripts.SyncImport.Data;
using Brabedex.Scripts.SyncImport.Processors;
using Rectangle = Assets.Brabedex.Scripts.WorkspaceItems.Rectangle;

namespace Brabedex.Scripts.SketchImport.ItemProcessors
{
    public class AddSyncItemProcessor : SyncLayerProcessor
    {
        /// <summary>
        /// Kept across undo and redo, so each layer maps to a single item whose SketchId is the
        /// layer's Id.
        /// </summary>
        private ItemBase _item;
        /// <summary>
        /// Set only when a rectangle is created, which is why Execute and Undo can cast the item to
        /// Rectangle whenever this is non-null.
        /// </summary>
        private UpdateSyncResource _addResource;

        public AddSyncItemProcessor(SyncCommandBase command, SyncItemProcessorBase parent, ISyncNode layer)
            : base(command, parent, layer)
        {
        }

        public override ItemBase Item => _item;

        public override void Execute(Workspace workspace)
        {
            if (_item == null)
            {
                _item = CreateItem(workspace);
                _item.SketchId = Layer.Id;
            }
            AddToParent();
            Command.ApplyItemProperties(Item, Layer, ParentLayer);
            _addResource?.Execute((Rectangle) _item);
            Command.TryProcessMask(Parent, Item, Layer, ParentLayer);
        }

        public override void Undo(Workspace workspace)
        {
            // The resource step is reversed before the item is detached, the opposite order from
            // Execute.
            _addResource?.Undo((Rectangle) _item);
            _item.RemoveFromParent();
        }

        private ItemBase CreateItem(Workspace workspace)
        {
            var type = Layer.GetMatchingType();
            ItemBase result;
            switch (type)
            {
                case ItemType.Artboard:
                    result = CreateArtboard(workspace);
                    break;
                case ItemType.Rectangle:
                    result = CreateRectangle(workspace);
                    break;
                case ItemType.Text:
                    result = CreateText(workspace);
                    break;
                default:
                    // The import stops here for a layer whose matching type is not artboard,
                    // rectangle or text.
                    throw new NotSupportedException();
            }

            result.ItemName = Layer.Name;
            return result;
        }

        private ItemBase CreateText(Workspace workspace)
        {
            var result = TextItem.Instantiate(workspace, null);
            result.WasRenamed = true;
            return result;
        }

        private ItemBase CreateRectangle(Workspace workspace)
        {
            var result = Rectangle.Instantiate(workspace, null);
            // An explicit layer size takes priority. Only without one is the rectangle sized from
            // its image, and with neither it keeps its default size.
            if (Layer.Size != null)
            {
                result.Width = Layer.Size.Value.x;
                result.Height = Layer.Size.Value.y;
            }
            else if (Layer.HasGraphics)
            {
                SyncUtil.SizeByImage(Command, result, Layer);
            }

            _addResource = new UpdateSyncResource(Command, workspace, Layer);
            if (!Layer.HasGraphics) result.Color = WorkspaceConstants.GroupColor;

            return result;
        }

        private Artboard CreateArtboard(Workspace workspace)
        {
            var result = workspace.Current.CreateArtboard();
            result.ChildrenOffset = workspace.Current.ChildrenOffset;
            // Properties are applied here and again in Execute, after the artboard has been added
            // to its parent.
            Command.ApplyItemProperties(result, Layer, ParentLayer);
            if (Layer.Color != null) result.Color = Layer.Color.Value;
            return result;
        }

        public override void AfterExecute(Workspace workspace, bool wasUndone)
        {
            base.AfterExecute(workspace, wasUndone);
        }
    }
}
