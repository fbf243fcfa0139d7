/*
 * Scope guard for a using block. It makes an item visible on creation and restores its earlier
 * hidden state on Dispose.
 */
using System;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.Utils
{
    public struct UnhideItem : IDisposable
    {
        readonly ItemBase _item;
        readonly bool _wasHidden;

        public UnhideItem(ItemBase item)
        {
            _item = item;
            // Captured before overwriting, so an item that was already visible stays visible after
            // Dispose.
            _wasHidden = _item.IsHidden;
            _item.IsHidden = false;
        }

        public void Dispose()
        {
            _item.IsHidden = _wasHidden;
        }
    }
}
