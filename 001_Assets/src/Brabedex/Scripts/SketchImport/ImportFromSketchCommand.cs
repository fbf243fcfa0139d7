/*
 * Syncs the workspace with a Sketch export: the layers' frames, rotation and opacity become the
 * items' transforms, texts keep their font, size, colour and alignment, and masks clip the layers
 * above them in their group.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.SyncImport;
using Brabedex.Scripts.SyncImport.Data;
using UnityEngine;

namespace Brabedex.Scripts.SketchImport
{
    public class ImportFromSketchCommand : SyncCommandBase
    {
        public ImportFromSketchCommand(Workspace workspace, SketchLayer root, bool resizeArtboards = false,
            string importPath = null, float scaleFactor = 1)
            : base(workspace, root, resizeArtboards, importPath ?? DebugConstants.SketchImportFolder, scaleFactor)
        {
        }

        public override string ImportFolder => SketchConstants.SketchImportFolder;

        public override void ApplyItemProperties(ItemBase item, ISyncNode layer, ISyncNode parentLayer)
        {
            var sketchLayer = (SketchLayer) layer;
            if (item is Artboard artboard)
            {
                artboard.ArtboardPosition = sketchLayer.UnityOrigin;
                return;
            }

            SketchUtil.ApplyItemTransform((Item) item, sketchLayer);
            if (item is TextItem text)
            {
                ApplyTextProperties(text, sketchLayer);
            }
        }

        private static void ApplyTextProperties(TextItem item, SketchLayer layer)
        {
            item.Text = layer.Text;
            item.Font = layer.Font;
            item.FontSize = Mathf.RoundToInt(layer.FontSize);
            item.Align = GetTextAnchor(layer.TextAlign);
            if (layer.Color != null)
            {
                item.Color = layer.Color.Value;
            }
        }

        private static TextAnchor GetTextAnchor(SketchTextAlign align)
        {
            switch (align)
            {
                case SketchTextAlign.Right:
                    return TextAnchor.UpperRight;
                case SketchTextAlign.Center:
                    return TextAnchor.UpperCenter;
                default:
                    return TextAnchor.UpperLeft;
            }
        }

        protected override bool IsMask(ISyncNode layer, ISyncNode parentLayer)
        {
            return ((SketchLayer) layer).IsMask;
        }

        protected override bool IsMasked(ISyncNode layer, ISyncNode parentLayer)
        {
            return ((SketchLayer) layer).IsMaskedIn((SketchLayer) parentLayer);
        }

        protected override void SetMask(ItemBase parent, ItemBase mask, ISyncNode layer)
        {
            base.SetMask(parent, mask, layer);
            if (!((SketchLayer) layer).HasEnabledFill)
            {
                AddError(SyncError.MaskWithNoHasEnabledFill);
            }
        }
    }
}
