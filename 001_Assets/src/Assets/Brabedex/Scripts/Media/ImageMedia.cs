/*
 * Shows an image resource on a workspace item: Apply has the item's content changer set image
 * content, then puts the resource's sprite into the item's content image, and Remove clears that
 * sprite.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Media
{
    public class ImageMedia : ItemMedia
    {
        private readonly ImageResource _imageResource;
        public ImageMedia(ItemBase item, ImageResource resource) : base(item, resource)
        {
            _imageResource = resource;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the item does not implement IImageItem.
        /// </summary>
        public override void Apply()
        {
            ((IImageItem) Item).ContentChanger.SetImageContent();
            Item.ContentImage.sprite = _imageResource.GetSprite();
        }

        public override void Remove()
        {
            Item.ContentImage.sprite = null;
        }
    }
}
