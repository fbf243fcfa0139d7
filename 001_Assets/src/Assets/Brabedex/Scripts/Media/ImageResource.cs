/*
 * Loads an image file into a clamped texture on first use and keeps a sprite built from it. Size
 * and validity are read from that texture, so reading either one triggers the load. When the file
 * changes, a texture that is already loaded is reloaded in place and the cached sprite is dropped,
 * so the next GetSprite call rebuilds it. Disposal destroys both Unity objects.
 */
using Brabedex.Scripts.Serialization.Media;
using System;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Brabedex.Scripts.Library;
using Assets.Telriren.UnityUtils.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Media
{
    public class ImageResource : MediaResource
    {
        private Texture2D _texture;
        private Sprite _sprite;

        public Texture2D Texture
        {
            get
            {
                // The file is read only on first access. Texture, Size, IsValid and GetSprite all
                // go through this getter.
                if (_texture == null)
                {
                    _texture = BrabedexTextureUtil.LoadTexture(ResourcePath, false);
                    _texture.wrapMode = TextureWrapMode.Clamp;
                }
                return _texture;
            }
        }

        public override Sprite Icon => ResourceScriptaleObject<AssetsIcons>.Instance.Image;
        public override Vector2 Size => Texture.Size();
        /// <summary>
        /// Valid only when the width or the height is non-zero.
        /// </summary>
        public override bool IsValid => Size != Vector2.zero;

        public ImageResource(MediaManager manager, MediaResourceData data) : base(manager, data)
        {
        }

        public override ItemMedia CreateItemMedia(ItemBase item) => new ImageMedia(item, this);
        public Sprite GetSprite()
        {
            if (_sprite == null)
            {
                var rect = Texture.Rect();
                // At 100 pixels per unit, a 200x100 image spans 2x1 world units.
                _sprite = Sprite.Create(Texture, rect, new Vector2(0.5f, 0.5f), 100f, 0u, SpriteMeshType.FullRect);
            }
            return _sprite;
        }

        protected override void DoRefreshFile()
        {
            // There is nothing to reload if the texture was never loaded, because the next Texture
            // access reads the current file. The sprite is dropped because it was built from the
            // old texture's rect.
            if (_texture != null)
            {
                DestroySprite();
                BrabedexTextureUtil.ReloadTexture(_texture, ResourcePath);
            }
        }

        private void DestroySprite()
        {
            if (_sprite != null)
            {
                UnityEngine.Object.Destroy(_sprite);
                _sprite = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            DestroySprite();
            if (_texture != null)
            {
                UnityEngine.Object.Destroy(_texture);
            }
        }
    }
}
