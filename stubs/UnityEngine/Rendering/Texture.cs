// Stand-in for the Unity engine: UnityEngine.Texture, the base of images. Nothing is uploaded or drawn.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        private int _width;
        private int _height;

        public virtual int width
        {
            get => _width;
            set => _width = value;
        }

        public virtual int height
        {
            get => _height;
            set => _height = value;
        }

        public TextureWrapMode wrapMode { get; set; }

        public int anisoLevel { get; set; } = 1;
    }

    /// <summary>
    /// Unity also has Mirror and MirrorOnce, which this stub lacks.
    /// </summary>
    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        R16 = 9,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        RHalf = 15,
        RGHalf = 16,
        RGBAHalf = 17,
        RFloat = 18,
        RGFloat = 19,
        RGBAFloat = 20
    }
}
