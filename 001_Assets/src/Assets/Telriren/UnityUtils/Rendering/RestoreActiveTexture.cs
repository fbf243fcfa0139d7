using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Rendering
{
    // Keeps the active render texture of its creation and makes it active again when disposed.
    public class RestoreActiveTexture : IDisposable
    {
        private readonly RenderTexture _active;

        public RestoreActiveTexture()
        {
            _active = RenderTexture.active;
        }

        public void Dispose()
        {
            RenderTexture.active = _active;
        }
    }
}
