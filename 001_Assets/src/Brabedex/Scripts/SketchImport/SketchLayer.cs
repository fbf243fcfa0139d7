/*
 * One layer of the Sketch export (export.json): the document root holds the artboards, each
 * artboard its layers. Positions are in Sketch's points, y pointing down: Origin and Size are the
 * layer's own unrotated frame in its parent, Frame the rectangle of its exported image and
 * InfluenceRect, when present, the larger rectangle that shadows and borders reach. Opacity is in
 * percents. A layer with an image has it in the export folder, named after its Id.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.SyncImport.Data;
using UnityEngine;

namespace Brabedex.Scripts.SketchImport
{
    public class SketchLayer : ISyncNode
    {
        public string Id;
        public string Name;
        public SketchItemType Type;
        public List<SketchLayer> Children;

        public Vector2 Origin;
        public Vector2 Size;
        public float Rotation;
        public float Opacity = 100;
        public SketchRect Frame;
        public SketchRect InfluenceRect;

        public bool IsVisible = true;
        public bool HasImage;
        public Color? Color;

        public bool IsMask;
        public bool BreakMaskChain;
        public bool HasEnabledFill;

        public string Text;
        public string Font;
        public float FontSize;
        public SketchTextAlign TextAlign;

        public Vector2 UnityOrigin => Origin.Multiply(WorkspaceConstants.AxisDirection);

        string ISyncNode.Id => Id;

        string ISyncNode.Name => Name;

        IEnumerable<ISyncNode> ISyncNode.Children => Children?.Cast<ISyncNode>();

        Vector2? ISyncNode.Size => (InfluenceRect ?? Frame)?.Size;

        bool ISyncNode.IsVisible => IsVisible;

        bool ISyncNode.HasGraphics => HasImage;

        Color? ISyncNode.Color => Color;

        public ItemType? GetMatchingType()
        {
            switch (Type)
            {
                case SketchItemType.Unknown:
                    return null;
                case SketchItemType.Artboard:
                    return ItemType.Artboard;
                case SketchItemType.Text:
                    return ItemType.Text;
                default:
                    return ItemType.Rectangle;
            }
        }

        /// <summary>
        /// In Sketch a mask clips the layers above it in its group, up to one that breaks the chain.
        /// </summary>
        public bool IsMaskedIn(SketchLayer parent)
        {
            var masked = false;
            foreach (var sibling in parent?.Children ?? Enumerable.Empty<SketchLayer>())
            {
                if (sibling.BreakMaskChain)
                {
                    masked = false;
                }

                if (sibling == this)
                {
                    return masked;
                }

                if (sibling.IsMask)
                {
                    masked = true;
                }
            }

            return false;
        }
    }
}
