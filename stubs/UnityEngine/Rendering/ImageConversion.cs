// Stand-in for the Unity engine: UnityEngine.ImageConversion (Texture2D.LoadImage, EncodeToPNG).
// Decoding and encoding hand on to System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class ImageConversion
    {
        /// <summary>
        /// Unlike Unity, where loading an image can change the texture's format to suit it, this
        /// leaves format as it was and stores the decoded pixels as Color32 whatever format names.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (Bitmap source = new Bitmap(stream))
                using (Bitmap bitmap = source.Clone(new System.Drawing.Rectangle(0, 0, source.Width, source.Height), PixelFormat.Format32bppArgb))
                {
                    int w = bitmap.Width;
                    int h = bitmap.Height;
                    BitmapData locked = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    byte[] bgra = new byte[locked.Stride * h];
                    Marshal.Copy(locked.Scan0, bgra, 0, bgra.Length);
                    int stride = locked.Stride;
                    bitmap.UnlockBits(locked);
                    Color32[] pixels = new Color32[w * h];
                    for (int y = 0; y < h; y++)
                    {
                        int row = (h - 1 - y) * stride;
                        for (int x = 0; x < w; x++)
                        {
                            int i = row + x * 4;
                            pixels[y * w + x] = new Color32(bgra[i + 2], bgra[i + 1], bgra[i], bgra[i + 3]);
                        }
                    }
                    tex.ReplacePixels(w, h, pixels);
                }
                return true;
            }
            catch (Exception e) when (e is ArgumentException || e is ExternalException || e is OutOfMemoryException)
            {
                return false;
            }
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width;
            int h = tex.height;
            Color32[] pixels = tex.GetPixels32();
            using (Bitmap bitmap = new Bitmap(Math.Max(1, w), Math.Max(1, h), PixelFormat.Format32bppArgb))
            {
                BitmapData locked = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                byte[] bgra = new byte[locked.Stride * bitmap.Height];
                for (int y = 0; y < h; y++)
                {
                    int row = (h - 1 - y) * locked.Stride;
                    for (int x = 0; x < w; x++)
                    {
                        Color32 c = pixels[y * w + x];
                        int i = row + x * 4;
                        bgra[i] = c.b;
                        bgra[i + 1] = c.g;
                        bgra[i + 2] = c.r;
                        bgra[i + 3] = c.a;
                    }
                }
                Marshal.Copy(bgra, 0, locked.Scan0, bgra.Length);
                bitmap.UnlockBits(locked);
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
    }
}
