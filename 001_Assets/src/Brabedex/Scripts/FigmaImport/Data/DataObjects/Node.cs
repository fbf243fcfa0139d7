/*
 * A node of a Figma document as the files API returns it. Frames placed straight on a page
 * (canvas) become artboards; hidden nodes are skipped; vectors and the node types the import has
 * no item for are rendered by Figma into images. A mask clips the siblings that follow it, so
 * Mask is the nearest mask before the node among its siblings. Parent is set by
 * FigmaFile.Initialize.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Brabedex.Scripts.FigmaImport.Data.DataObjects
{
    public class Node
    {
        public string id;
        public string name;
        public string type;
        public bool visible = true;
        public List<Node> children;
        public FigmaRect absoluteBoundingBox;
        public List<FigmaPaint> fills;
        public FigmaColor backgroundColor;
        public float opacity = 1;
        public bool isMask;
        public bool clipsContent;
        public float cornerRadius;
        public string characters;
        public FigmaTypeStyle style;

        [JsonIgnore]
        public Node Parent { get; private set; }

        [JsonIgnore]
        public Node Mask { get; private set; }

        public Vector2 size => absoluteBoundingBox?.size ?? Vector2.zero;

        public bool IsArtboard => type == FigmaTypes.Frame && Parent?.type == FigmaTypes.Canvas;

        public bool ShouldSkip => !visible;

        public bool ShouldRasterize => FigmaTypes.TypesToRender.Contains(type) || !FigmaTypes.KnownTypes.Contains(type);

        public string RasterizationFormat => FigmaImageFormat.PNG;

        public bool ShouldProcessChildren => !ShouldRasterize && children != null;

        /// <summary>
        /// The colour of the first visible solid fill, else the background colour of a frame.
        /// </summary>
        public Color? FillColor
        {
            get
            {
                var fill = fills?.FirstOrDefault(f => f.IsVisibleSolid);
                if (fill != null)
                {
                    return fill.color.ToColor(fill.opacity);
                }

                return backgroundColor?.ToColor();
            }
        }

        /// <summary>
        /// The place of this node's top-left corner relative to another node's, y pointing down.
        /// </summary>
        public Vector2 GetPosition(Node relativeTo)
        {
            return absoluteBoundingBox.position - relativeTo.absoluteBoundingBox.position;
        }

        public IEnumerable<Node> EnumerateNotSkippedChildren()
        {
            return children?.Where(c => !c.ShouldSkip) ?? Enumerable.Empty<Node>();
        }

        /// <summary>
        /// This node and, as the import takes them, the nodes below it.
        /// </summary>
        public IEnumerable<Node> EnumerateImportOffsprings()
        {
            if (ShouldSkip)
            {
                yield break;
            }

            yield return this;
            if (!ShouldProcessChildren)
            {
                yield break;
            }

            foreach (var child in EnumerateNotSkippedChildren())
            {
                foreach (var node in child.EnumerateImportOffsprings())
                {
                    yield return node;
                }
            }
        }

        public void Initialize(Node parent)
        {
            Parent = parent;
            Node mask = null;
            foreach (var child in children ?? Enumerable.Empty<Node>())
            {
                child.Initialize(this);
                child.Mask = mask;
                if (child.isMask && !child.ShouldSkip)
                {
                    mask = child;
                }
            }
        }
    }
}
