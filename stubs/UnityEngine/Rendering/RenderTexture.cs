// Stand-in for the Unity engine: UnityEngine.RenderTexture. No camera renders into it: it holds a pixel
// buffer that Graphics copies write and ReadPixels reads.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private Color32[] _pixels;

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            base.width = width;
            base.height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public RenderTextureFormat format { get; set; }

        public int antiAliasing { get; set; } = 1;

        public bool IsCreated() => _pixels != null;

        public bool Create()
        {
            _pixels = new Color32[width * height];
            return true;
        }

        public void Release()
        {
            _pixels = null;
        }

        public void DiscardContents()
        {
            if (_pixels != null)
            {
                _pixels = new Color32[width * height];
            }
        }

        internal Color32 ReadPixel(int x, int y)
        {
            if (_pixels == null || x < 0 || y < 0 || x >= width || y >= height)
            {
                return new Color32(0, 0, 0, 0);
            }
            return _pixels[y * width + x];
        }

        internal void WritePixel(int x, int y, Color32 color)
        {
            if (_pixels == null)
            {
                Create();
            }
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                _pixels[y * width + x] = color;
            }
        }

        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0);

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            RenderTexture texture = new RenderTexture(width, height, depthBuffer);
            texture.Create();
            return texture;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture texture = new RenderTexture(width, height, depthBuffer, format);
            texture.Create();
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temp?.Release();
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7,
        RGB565 = 4,
        ARGBFloat = 11,
        BGRA32 = 20
    }
}
