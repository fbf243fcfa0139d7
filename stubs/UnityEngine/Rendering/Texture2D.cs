// Stand-in for the Unity engine: UnityEngine.Texture2D. The pixels are kept in memory (Color32, rows from
// the bottom up as in Unity); Apply uploads nothing.
using System;

namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        private Color32[] _pixels;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height, textureFormat, mipChain, false)
        {
        }

        /// <summary>
        /// textureFormat is only recorded, because pixels are always kept as full Color32 even for
        /// formats such as Alpha8; mipChain and linear are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            Allocate(width, height);
        }

        public TextureFormat format { get; private set; }

        private void Allocate(int newWidth, int newHeight)
        {
            base.width = newWidth;
            base.height = newHeight;
            _pixels = new Color32[Math.Max(0, newWidth) * Math.Max(0, newHeight)];
        }

        public override int width
        {
            get => base.width;
            set => throw new NotSupportedException("Texture2D.width can't be set.");
        }

        public override int height
        {
            get => base.height;
            set => throw new NotSupportedException("Texture2D.height can't be set.");
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public Color32[] GetPixels32() => (Color32[])_pixels.Clone();

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != _pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, _pixels, colors.Length);
        }

        private int Index(int x, int y)
        {
            x = wrapMode == TextureWrapMode.Repeat ? (x % width + width) % width : Mathf.Clamp(x, 0, width - 1);
            y = wrapMode == TextureWrapMode.Repeat ? (y % height + height) % height : Mathf.Clamp(y, 0, height - 1);
            return y * width + x;
        }

        public Color GetPixel(int x, int y) => _pixels.Length == 0 ? Color.clear : (Color)_pixels[Index(x, y)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                _pixels[y * width + x] = color;
            }
        }

        // Reads the active render target. Nothing is rendered here, so the pixels of the block are cleared
        // unless the active RenderTexture holds pixels.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture target = RenderTexture.active;
            for (int row = 0; row < (int)source.height; row++)
            {
                for (int column = 0; column < (int)source.width; column++)
                {
                    int x = destX + column;
                    int y = destY + row;
                    if (x < 0 || y < 0 || x >= width || y >= height)
                    {
                        continue;
                    }
                    // With no active RenderTexture, each pixel becomes opaque black, while Unity
                    // would read the screen. recalculateMipMaps is ignored.
                    _pixels[y * width + x] = target != null ? target.ReadPixel((int)source.x + column, (int)source.y + row) : new Color32(0, 0, 0, 255);
                }
            }
        }

        internal void ReplacePixels(int newWidth, int newHeight, Color32[] pixels)
        {
            base.width = newWidth;
            base.height = newHeight;
            _pixels = pixels;
        }
    }
}
