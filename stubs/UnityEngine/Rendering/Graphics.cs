// Stand-in for the Unity engine: UnityEngine.Graphics. Nothing is rendered; copies move the pixels that
// the textures hold.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            // Unity's Blit draws the source over the whole destination, scaling it; here only the
            // overlapping corner is copied pixel for pixel, unscaled.
            CopyTexture(source, dest);
        }

        public static void CopyTexture(Texture src, Texture dst)
        {
            if (src == null || dst == null)
            {
                return;
            }
            int width = System.Math.Min(src.width, dst.width);
            int height = System.Math.Min(src.height, dst.height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Write(dst, x, y, Read(src, x, y));
                }
            }
        }

        private static Color32 Read(Texture texture, int x, int y)
        {
            switch (texture)
            {
                case Texture2D texture2D:
                    return texture2D.GetPixel(x, y);
                case RenderTexture renderTexture:
                    return renderTexture.ReadPixel(x, y);
                default:
                    return new Color32(0, 0, 0, 0);
            }
        }

        private static void Write(Texture texture, int x, int y, Color32 color)
        {
            switch (texture)
            {
                case Texture2D texture2D:
                    texture2D.SetPixel(x, y, color);
                    break;
                case RenderTexture renderTexture:
                    renderTexture.WritePixel(x, y, color);
                    break;
            }
        }
    }
}
