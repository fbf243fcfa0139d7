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

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
            Allocate(width, height);
        }

        public TextureFormat format { get; private set; }

        public int mipmapCount { get; private set; }

        public bool isReadable => true;

        public static Texture2D whiteTexture => Filled(Color.white);

        public static Texture2D blackTexture => Filled(Color.black);

        private static Texture2D Filled(Color color)
        {
            Texture2D texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            Color32 c = color;
            for (int i = 0; i < texture._pixels.Length; i++)
            {
                texture._pixels[i] = c;
            }
            return texture;
        }

        private void Allocate(int newWidth, int newHeight)
        {
            base.width = newWidth;
            base.height = newHeight;
            _pixels = new Color32[Math.Max(0, newWidth) * Math.Max(0, newHeight)];
        }

        public override int width
        {
            get => base.width;
            set => throw new NotSupportedException("Texture2D.width can't be set; use Resize.");
        }

        public override int height
        {
            get => base.height;
            set => throw new NotSupportedException("Texture2D.height can't be set; use Resize.");
        }

        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            Allocate(width, height);
            return true;
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public Color32[] GetPixels32() => (Color32[])_pixels.Clone();

        public Color32[] GetPixels32(int miplevel) => GetPixels32();

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != _pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, _pixels, colors.Length);
        }

        public void SetPixels32(Color32[] colors, int miplevel) => SetPixels32(colors);

        public Color[] GetPixels()
        {
            Color[] colors = new Color[_pixels.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = _pixels[i];
            }
            return colors;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] colors = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                for (int column = 0; column < blockWidth; column++)
                {
                    colors[row * blockWidth + column] = _pixels[(y + row) * width + x + column];
                }
            }
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < _pixels.Length && i < colors.Length; i++)
            {
                _pixels[i] = colors[i];
            }
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
            {
                for (int column = 0; column < blockWidth; column++)
                {
                    _pixels[(y + row) * width + x + column] = colors[row * blockWidth + column];
                }
            }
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

        public Color GetPixelBilinear(float u, float v)
        {
            if (_pixels.Length == 0)
            {
                return Color.clear;
            }
            float x = u * width - 0.5f;
            float y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x);
            int y0 = Mathf.FloorToInt(y);
            float fx = x - x0;
            float fy = y - y0;
            Color bottom = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.LerpUnclamped(bottom, top, fy);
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
                    _pixels[y * width + x] = target != null ? target.ReadPixel((int)source.x + column, (int)source.y + row) : new Color32(0, 0, 0, 255);
                }
            }
        }

        public byte[] GetRawTextureData()
        {
            byte[] data = new byte[_pixels.Length * 4];
            for (int i = 0; i < _pixels.Length; i++)
            {
                data[i * 4] = _pixels[i].r;
                data[i * 4 + 1] = _pixels[i].g;
                data[i * 4 + 2] = _pixels[i].b;
                data[i * 4 + 3] = _pixels[i].a;
            }
            return data;
        }

        public void LoadRawTextureData(byte[] data)
        {
            for (int i = 0; i < _pixels.Length && i * 4 + 3 < data.Length; i++)
            {
                _pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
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
