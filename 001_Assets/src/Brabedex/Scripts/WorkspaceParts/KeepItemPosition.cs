using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;
using static Assets.Telriren.UnityUtils.UnityExtensions.RectTransformExtensions;
using static Assets.Telriren.UnityUtils.UnityExtensions.Vector2Extensions;

namespace Brabedex.Scripts.WorkspaceParts
{
    /// <summary>
    /// Alter some changes on workspace, but keep zoom center on target ItemBase. Usually used with using keyword.
    /// </summary> 
    public struct KeepItemPosition : System.IDisposable
    {
        private readonly Vector2 _position;
        private readonly ItemBase _item;

        public KeepItemPosition(ItemBase item)
        {
            _item = item;
            if (_item != null)
                _position = (Vector2) _item.RectTransform.position;
            else
                _position = Vector2.zero;
        }

        /// <summary>
        /// Returns item to it's original position.
        /// </summary>
        public void Dispose()
        {
            if (_item != null)
            {
                var newPosition = (Vector2)_item.RectTransform.position;
                if (!newPosition.FuzzyEquals(_position))
                {
                    var workspace = (Workspace) _item.Workspace;
                    workspace.ScrollableContainer.MoveBy(_position - newPosition);
                }
            }
        }
    }
}
