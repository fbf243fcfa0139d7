using System.Collections.Generic;
using Brabedex.Scripts.Video;
using UnityEngine;

namespace Externals.Brabedex.Common.Scripts
{
    /// <summary>
    /// Renders the camera once with the homographies bound to it. The using block unbinds them even
    /// if Render throws.
    /// </summary>
    public static class HomographyUtil
    {
        public static void RenderCamera(IEnumerable<Homography> homographies, Camera camera) {
            using (new HomographyUsing(homographies, camera))
            {
                camera.Render();
            }
           
        }
    }
}
