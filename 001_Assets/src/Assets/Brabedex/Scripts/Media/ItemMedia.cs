/*
 * Binds one workspace item to a media resource. The constructor subscribes to the resource's
 * ChangeEvent, and OnChange re-applies the media only while the item has media enabled. Dispose
 * unsubscribes again.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Mokus2D.Util.Resources;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Media
{
    public abstract class ItemMedia:DisposableBase
    {
        public readonly MediaResource Resource;
        public readonly ItemBase Item;

        protected ItemMedia(ItemBase item,MediaResource resource)
        {
            Resource = resource;
            Item = item;
            resource.ChangeEvent += OnChange;
        }

        public Vector2 Size { get { return Resource.Size; } }

        public virtual void OnImport()
        {
            // Import sizes the item to the resource's own size, so a 200x100 image makes the item
            // 200x100.
            Item.Resize(Size);
        }

        public abstract void Apply();

        void OnChange()
        {
            if (Item.IsMediaEnabled) Apply();
        }

        public abstract void Remove();

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Resource.ChangeEvent -= OnChange;
        }
        
    }
}
