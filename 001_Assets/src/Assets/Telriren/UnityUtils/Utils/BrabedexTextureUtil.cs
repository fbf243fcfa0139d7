/*
 * Loads image files into ARGB32 textures with edge padding applied, and writes render textures out
 * to PNG files.
 */
using System.IO;
using Externals.Telriren.UnityUtils.UnityExtensions;
using RavingBots.EdgePadding;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Utils
{
    public static class BrabedexTextureUtil
    {
        private const TextureFormat TextureFormat = UnityEngine.TextureFormat.ARGB32;

        public static Texture2D LoadTexture(string fileName, bool mipmap)
        {
            // The 2x2 size is only a starting point; LoadImage resizes the texture to the image's
            // dimensions.
            var texture = new Texture2D(2, 2, TextureFormat, mipmap);
            ReloadTexture(texture, fileName);
            return texture;
        }

        public static void ReloadTexture(Texture2D texture, string fileName)
        {
            var data = File.ReadAllBytes(fileName);

            texture.LoadImage(data);
            texture.ApplyPadding(PaddingMode.Simple);
        }

        public static void SaveToFile(RenderTexture texture, string path)
        {
            var texture2D = texture.ToTexture2D(TextureFormat);
            var imageBytes = texture2D.EncodeToPNG();
            // The temporary copy is destroyed as soon as its bytes are encoded, so it is not left
            // alive if the file write throws.
            Object.Destroy(texture2D);
            File.WriteAllBytes(path, imageBytes);
        }
    }
}
