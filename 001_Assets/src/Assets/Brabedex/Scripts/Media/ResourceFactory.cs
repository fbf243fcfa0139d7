/*
 * Chooses the resource type from the lowercased extension of the original path. 'Logo.SVG' becomes
 * an SVGResource and 'photo.JPG' an ImageResource, while any other extension, such as '.gif',
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brabedex.Scripts.Serialization.Media;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Media
{
    public static class  ResourceFactory
    {
        static readonly List<string> ImageExtensions=new string[] {".png", ".jpg", ".jpeg"}.ToList();
        static readonly string SVG =".svg";
        /// <summary>
        /// Builds new data for originalPath through MediaResourceData.NewResource, then picks the
        /// type by extension as CreateResource does.
        /// </summary>
        public static MediaResource NewResource(MediaManager manager, string originalPath, string displayName = null)
        {
            return CreateResource(manager, MediaResourceData.NewResource(manager, originalPath, displayName));
        }

        public static MediaResource CreateResource(MediaManager manager, MediaResourceData data)
        {
            var ext = System.IO.Path.GetExtension(data.OriginalPath).ToLowerInvariant();
            if (ext == SVG)
            {
                return new SVGResource(manager, data);
            }
            if (ImageExtensions.Contains(ext))
            {
                return new ImageResource(manager, data);
            }

            throw new Exception("Unknown media extension");
        }
    }
}
