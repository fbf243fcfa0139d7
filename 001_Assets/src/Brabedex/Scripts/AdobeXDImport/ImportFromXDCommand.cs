/*
 * Maps parsed XD layers onto workspace items during a sync import. ApplyItemProperties picks a
 * routine by item type and then by layer type. Positions come from layer translation and bounds,
 * offset by the parent layer's bounds and flipped into workspace axes, and rotations are negated.
 * After all items exist, AfterExecute shrinks group items to fit their children. The mask tests
 * decide which layers mask their siblings.
 */
using System;
using System.Linq;
using Brabedex.Scripts.AdobeXDImport.Data;
using Assets.Brabedex.Scripts.Constants;
using Brabedex.Scripts.SyncImport;
using Brabedex.Scripts.SyncImport.Data;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;
using Color = UnityEngine.Color;

namespace Brabedex.Scripts.AdobeXDImport
{
    public class ImportFromXDCommand : SyncCommandBase
    {
        private const char DefaultFontSymbol = 'A';

        public ImportFromXDCommand(Workspace workspace, ISyncNode root, bool resizeArtboards, string importPath,
            float scaleFactor) :
            base(workspace, root, resizeArtboards, importPath, scaleFactor)
        {
        }

        /// <summary>
        /// Read by the base constructor before this class's constructor body runs, so it must not
        /// depend on instance state.
        /// </summary>
        public override string ImportFolder => XDConstants.XDImportFolder;

        /// <summary>
        /// Item and layer types must pair up: each cast throws InvalidCastException on a mismatch.
        /// A Rectangle whose layer is neither XDRectangle nor XDGroup is treated as an image node.
        /// </summary>
        public override void ApplyItemProperties(ItemBase item, ISyncNode layer, ISyncNode parentLayer)
        {
            if (item is Artboard)
            {
                ApplyArtboardProperties((Artboard)item, (XDArtboard)layer, parentLayer);
            }
            else if (item is Rectangle)
            {
                if (layer is XDRectangle)
                {
                    ApplyRectangleProperties((Rectangle)item, (XDRectangle)layer, (XDSceneNode)parentLayer);
                }
                else if (layer is XDGroup)
                {
                    ApplyGroupProperties((Rectangle)item, (XDGroup)layer, (XDSceneNode)parentLayer);
                }
                else
                {
                    ApplyImageProperties((Rectangle)item, (XDGraphicNode)layer, (XDSceneNode)parentLayer);
                }
            }
            else if (item is TextItem)
            {
                ApplyTextProperties((TextItem)item, (XDText)layer, (XDSceneNode)parentLayer);
            }
            else
            {
                throw new NotImplementedException("Unknown item type");
            }
        }

        /// <summary>
        /// A layer is the mask only when its parent is a group whose Mask has the same Id, so
        /// top-level layers never are.
        /// </summary>
        protected override bool IsMask(ISyncNode layer, ISyncNode parentLayer)
        {
            var parentGroup = parentLayer as XDGroup;
            return parentGroup != null && parentGroup.Mask?.Id == layer.Id;
        }

        /// <summary>
        /// True for every child of a masked group except the mask itself, so the base moves those
        /// siblings under the mask item.
        /// </summary>
        protected override bool IsMasked(ISyncNode layer, ISyncNode parentLayer)
        {
            var parentGroup = parentLayer as XDGroup;
            if (parentGroup?.Mask == null)
            {
                return false;
            }

            return parentGroup.Mask.Id != layer.Id;
        }

        private void ApplyGroupProperties(Rectangle item, XDGroup layer, XDSceneNode parentLayer)
        {
            ApplyPositionAndRotation(item, layer, parentLayer);
        }

        private void ApplyImageProperties(Rectangle item, XDGraphicNode layer, XDSceneNode parentLayer)
        {
            ApplyPositionAndRotation(item, layer, parentLayer);
            // The image size in workspace units is combined with the current size via Max, and the
            // item only grows when the image is larger on some axis.
            var imageSize = SyncUtil.GetSizeByImage(this, layer).Max(item.SizeAbs);
            if (imageSize.x > item.Width || imageSize.y > item.Height)
            {
                // Shifts the item by half the growth so it expands on both sides; e.g. 100x50
                // growing to 120x50 gives (-10, 0) before the axis flip and rotation.
                var correction = (-(imageSize - item.SizeAbs) / 2).Multiply(WorkspaceConstants.AxisDirection);
                correction = correction.Rotate(item.Rotation.DegreesToRadians());
                item.Resize(imageSize);
                item.LocalPosition += correction;
            }
        }

        private static void ApplyPositionAndRotation(Item item, XDSceneNode layer, XDSceneNode parentLayer)
        {
            var position = layer.Translation + layer.LocalBounds.Position;
            position = ApplyParentOffset(parentLayer, position);
            item.LocalPosition = position.Multiply(WorkspaceConstants.AxisDirection);
            item.Rotation = -layer.Rotation;
        }

        private static Vector2 ApplyParentOffset(XDSceneNode parentLayer, Vector2 position)
        {
            if (parentLayer != null)
            {
                // The parent's bounds origin is rotated by the parent's negated rotation before it
                // is subtracted. A null parent means a top-level layer and leaves the position
                // unchanged.
                position -= parentLayer.LocalBounds.Position.Rotate(-parentLayer.Rotation.DegreesToRadians());
            }

            return position;
        }

        public override void AfterExecute(ItemBase item, ISyncNode layer, bool wasUndone)
        {
            base.AfterExecute(item, layer, wasUndone);
            // Only groups are refitted, and never when the command runs again after an undo.
            if (wasUndone || !(layer is XDGroup))
            {
                return;
            }

            var contents = item.GetChildrenBounds();
            // Delta is the corner of the children's bounds at x and y plus height; e.g. bounds
            // x=10, y=-40, height=30 give (10, -10).
            var delta = new Vector2(contents.x, contents.y + contents.height);
            var localDelta = delta.Rotate(((Item)item).Rotation.DegreesToRadians());

            // The group moves by the rotated delta while each child moves by minus delta, so
            // children keep their place while the group's frame shifts onto them.
            item.X += localDelta.x;
            item.Y += localDelta.y;
            foreach (var itemBase in item.EnumerateChildren())
            {
                itemBase.LocalPosition -= delta;
            }

            item.Resize(contents.size);
        }

        private void ApplyTextProperties(TextItem item, XDText layer, XDSceneNode parentLayer)
        {
            item.Anchor = layer.TextAlign.TextItemAnchor();
            ApplyTextPosition(item, layer, parentLayer);

            item.Align = layer.TextAlign.TextAnchor();
            var style = layer.Style;

            item.Font = style.FontFamily;
            item.FontSize = (int)style.FontSize.Round();
            // Line spacing is stored as a ratio of font size; e.g. 24 / 16 gives 1.5.
            item.LineSpacing = layer.LineSpacing / style.FontSize;
            item.FontStyle = FontUtil.GetFontStyle(style.IsBold, style.IsItalic);
            item.Text = layer.Text;
            item.Color = layer.Color.Value;

            // Sized last, after text, font and spacing are set, so the adjusted size reflects the
            // final content.
            item.Resize(item.GetAdjustedSize());
        }

        private static void ApplyTextPosition(TextItem item, XDText layer, XDSceneNode parentLayer)
        {
            var charInfo = GetCharacterInfo(layer);
            var position = layer.Translation;
            position = ApplyParentOffset(parentLayer, position);
            item.LocalPosition = position.Multiply(WorkspaceConstants.AxisDirection);
            item.Rotation = -layer.Rotation;

            // Adds the reference glyph's height, rotated with the item, so the offset follows the
            // text's own vertical axis.
            var cosAC = new Vector2(0, charInfo.glyphHeight).Rotate(-layer.Rotation.DegreesToRadians());
            item.LocalPosition += cosAC;
        }

        private static CharacterInfo GetCharacterInfo(XDText layer)
        {
            var font = FontManager.GetFont(layer.Style.FontFamily, (int)layer.Style.FontSize);
            // The character must be requested into the font texture first, or GetCharacterInfo
            // finds no data for it.
            font.RequestCharactersInTexture(DefaultFontSymbol.ToString());
            font.GetCharacterInfo(DefaultFontSymbol, out var charInfo);
            return charInfo;
        }

        private void ApplyRectangleProperties(Rectangle item, XDRectangle layer, XDSceneNode parentLayer)
        {
            ApplyImageProperties(item, layer, parentLayer);
        }

        private void ApplyArtboardProperties(Artboard item, XDArtboard layer, ISyncNode parentLayer)
        {
            item.ArtboardPosition = layer.UnityPosition;
        }
    }
}
