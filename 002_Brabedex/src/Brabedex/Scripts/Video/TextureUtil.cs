/*
 * Loads an image file into a Texture2D. The 2x2 starting size is replaced when LoadImage decodes
 * the file. Mipmapped textures get anisotropic level 9.
 */
using System.IO;
using UnityEngine;

namespace Brabedex.Scripts.Video
{
    public static class TextureUtil
    {
        private const int FullAniso = 9;
        
        
        public static Texture2D LoadTexture(string fileName, bool mipmap) {
            var texture = new Texture2D(2, 2, TextureFormat.ARGB32, mipmap);
            if (mipmap) texture.anisoLevel = FullAniso;
            ReloadTexture(texture, fileName);
            return texture;
        }

        public static void ReloadTexture(Texture2D texture, string fileName) {
            var fileBytes = File.ReadAllBytes(fileName);
            texture.LoadImage(fileBytes);
        }
    }
}
