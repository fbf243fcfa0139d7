/*
 * Describes a tree of imported nodes: id, name, children, visibility, and whether the node has
 * graphics. Size, color and the matching item type are nullable, so they can be absent.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.SyncImport.Data
{
    public interface ISyncNode
    {
        string Id { get; }
        string Name { get; }
        IEnumerable<ISyncNode> Children { get; }
        Vector2? Size { get; }
        bool IsVisible { get; }
        ItemType? GetMatchingType();
        bool HasGraphics { get; }
        Color? Color { get; }
    }
}
