/*
 * Stand-in for RavingBots' EdgePadding (texture edge padding): fills the colour of transparent
 * pixels with that of their nearest opaque neighbours, keeping alpha, so filtering at the edges of
 * a shape doesn't bleed in dark colour. Simple mode looks at the four side neighbours, Diagonal
 * at the eight around a pixel; the padding grows out one ring of pixels at a time until every
 * pixel is reached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RavingBots.EdgePadding
{
    public static class TextureEdgePadding
    {
        private static readonly int[] SideOffsetsX = { 1, -1, 0, 0 };
        private static readonly int[] SideOffsetsY = { 0, 0, 1, -1 };
        private static readonly int[] AroundOffsetsX = { 1, -1, 0, 0, 1, 1, -1, -1 };
        private static readonly int[] AroundOffsetsY = { 0, 0, 1, -1, 1, -1, 1, -1 };

        public static void ApplyPadding(this Texture2D texture, PaddingMode mode)
        {
            var width = texture.width;
            var height = texture.height;
            var pixels = texture.GetPixels32();
            var offsetsX = mode == PaddingMode.Diagonal ? AroundOffsetsX : SideOffsetsX;
            var offsetsY = mode == PaddingMode.Diagonal ? AroundOffsetsY : SideOffsetsY;

            var filled = new bool[pixels.Length];
            var ring = new List<int>();
            for (var i = 0; i < pixels.Length; i++)
            {
                filled[i] = pixels[i].a > 0;
            }
            for (var i = 0; i < pixels.Length; i++)
            {
                if (!filled[i] && HasFilledNeighbour(i, width, height, filled, offsetsX, offsetsY))
                {
                    ring.Add(i);
                }
            }

            var queued = new bool[pixels.Length];
            foreach (var index in ring)
            {
                queued[index] = true;
            }
            var changed = ring.Count > 0;
            while (ring.Count > 0)
            {
                var colors = new Color32[ring.Count];
                for (var i = 0; i < ring.Count; i++)
                {
                    colors[i] = AverageNeighbours(ring[i], width, height, pixels, filled, offsetsX, offsetsY);
                }
                for (var i = 0; i < ring.Count; i++)
                {
                    pixels[ring[i]] = colors[i];
                    filled[ring[i]] = true;
                }

                var next = new List<int>();
                foreach (var index in ring)
                {
                    int x = index % width, y = index / width;
                    for (var n = 0; n < offsetsX.Length; n++)
                    {
                        int nx = x + offsetsX[n], ny = y + offsetsY[n];
                        if (nx < 0 || ny < 0 || nx >= width || ny >= height) continue;
                        var neighbour = ny * width + nx;
                        if (!filled[neighbour] && !queued[neighbour])
                        {
                            queued[neighbour] = true;
                            next.Add(neighbour);
                        }
                    }
                }
                ring = next;
            }

            if (changed)
            {
                texture.SetPixels32(pixels);
                texture.Apply();
            }
        }

        private static bool HasFilledNeighbour(int index, int width, int height, bool[] filled, int[] offsetsX, int[] offsetsY)
        {
            int x = index % width, y = index / width;
            for (var n = 0; n < offsetsX.Length; n++)
            {
                int nx = x + offsetsX[n], ny = y + offsetsY[n];
                if (nx >= 0 && ny >= 0 && nx < width && ny < height && filled[ny * width + nx])
                {
                    return true;
                }
            }
            return false;
        }

        private static Color32 AverageNeighbours(int index, int width, int height, Color32[] pixels, bool[] filled,
            int[] offsetsX, int[] offsetsY)
        {
            int x = index % width, y = index / width;
            int r = 0, g = 0, b = 0, count = 0;
            for (var n = 0; n < offsetsX.Length; n++)
            {
                int nx = x + offsetsX[n], ny = y + offsetsY[n];
                if (nx < 0 || ny < 0 || nx >= width || ny >= height) continue;
                var neighbour = ny * width + nx;
                if (!filled[neighbour]) continue;
                r += pixels[neighbour].r;
                g += pixels[neighbour].g;
                b += pixels[neighbour].b;
                count++;
            }
            var alpha = pixels[index].a;
            return new Color32((byte) (r / count), (byte) (g / count), (byte) (b / count), alpha);
        }
    }
}
