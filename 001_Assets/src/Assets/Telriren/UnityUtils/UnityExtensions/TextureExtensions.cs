/*
 * Gives a texture's pixel size as a Vector2 and as a Rect that starts at the origin.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class TextureExtensions
    {
        public static Vector2 Size(this Texture texture)
        {
            return new Vector2(texture.width, texture.height);
        }

        /// <summary>
        /// A 256×128 texture gives the rect (0, 0, 256, 128), so its min corner is always the
        /// origin.
        /// </summary>
        public static Rect Rect(this Texture texture)
        {
            return new Rect(0, 0, texture.width, texture.height);
        }
    }
}
