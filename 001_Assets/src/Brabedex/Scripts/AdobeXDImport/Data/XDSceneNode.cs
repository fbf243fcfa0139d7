/*
 * A node of the Adobe XD export (export.json), read by XDSerializer: member names start with a
 * small letter and "$type" names the node's kind (Artboard, Group, Rectangle, GraphicNode, Text).
 * Translation is the node's place in its parent and LocalBounds the bounds of its contents in its
 * own coordinates, y pointing down; Rotation is in degrees, clockwise. A plain scene node, such as
 * the document root, makes no item.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.SyncImport.Data;
using UnityEngine;

namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDSceneNode : ISyncNode
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<XDSceneNode> Children;
        public Vector2 Translation;
        public float Rotation;
        public XDBounds LocalBounds = new XDBounds();
        public bool IsVisible { get; set; } = true;
        public Color? Color { get; set; }

        IEnumerable<ISyncNode> ISyncNode.Children => Children?.Cast<ISyncNode>();

        public virtual Vector2? Size => null;

        public virtual bool HasGraphics => false;

        public virtual ItemType? GetMatchingType()
        {
            return null;
        }
    }
}
