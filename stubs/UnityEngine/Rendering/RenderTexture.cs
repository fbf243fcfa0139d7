// Stand-in for the Unity engine: UnityEngine.RenderTexture. No camera renders into it: it holds a pixel
// buffer that Graphics copies write and ReadPixels reads.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private Color32[] _pixels;

        public RenderTexture(int width, int height, int depth)
        {
            base.width = width;
            base.height = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public bool Create()
        {
            _pixels = new Color32[width * height];
            return true;
        }

        public void Release()
        {
            _pixels = null;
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

        /// <summary>
        /// Unity reuses temporary textures from a pool, but each call here makes a new
        /// RenderTexture, and ReleaseTemporary only drops that texture's pixels.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            RenderTexture texture = new RenderTexture(width, height, depthBuffer);
            texture.Create();
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temp?.Release();
        }
    }
}
