/*
 * Copies what a render texture holds into a new Texture2D without mipmaps. ReadPixels reads from
 * the active render texture, so this one is made active for the read.
 */
using UnityEngine;

namespace Externals.Telriren.UnityUtils.UnityExtensions
{
    public static class RenderTextureExtensions
    {
        // Reads the render texture's pixels into a new texture.
        public static Texture2D ToTexture2D(this RenderTexture renderTexture, TextureFormat format)
        {
            // The active render texture is global state, so it is put back after the read.
            RenderTexture previous = RenderTexture.active;
            RenderTexture.active = renderTexture;
            var texture = new Texture2D(renderTexture.width, renderTexture.height, format, false);
            texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            // Apply uploads the pixels just read, so the texture can be drawn.
            texture.Apply();
            RenderTexture.active = previous;
            return texture;
        }
    }
}
