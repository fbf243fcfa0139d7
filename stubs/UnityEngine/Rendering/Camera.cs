// Stand-in for the Unity engine: UnityEngine.Camera. It projects between world, viewport and screen
// (Screen's size, or the target texture's); Render draws nothing but calls the camera scripts' OnPreRender,
// OnPostRender and OnRenderImage, and each EngineLoop step renders the enabled cameras after LateUpdate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> Cameras = new List<Camera>();

        public Camera()
        {
            Cameras.Add(this);
        }

        public static Camera main => Cameras.FirstOrDefault(c => c != null && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera"));

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public int cullingMask { get; set; } = -1;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public RenderTexture targetTexture { get; set; }

        private RenderTexture _renderedImage;

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        private float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;

        private float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect
        {
            get => new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight);
            set => rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight);
        }

        public int pixelHeight => (int)pixelRect.height;

        /// <summary>
        /// Unity lets aspect be set, and a set value overrides this ratio; here it is always
        /// derived from pixelRect, and a zero height gives 1.
        /// </summary>
        public float aspect => pixelRect.height == 0f ? 1f : pixelRect.width / pixelRect.height;

        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;

        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                {
                    float halfWidth = orthographicSize * aspect;
                    return Matrix4x4.Ortho(-halfWidth, halfWidth, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
        }

        // Nothing is drawn; the scripts on the camera get OnPreRender and OnPostRender, as around a frame, then
        // OnRenderImage with the rendered image (a texture of the target's size that the camera holds: what the
        // target texture holds, as nothing is drawn over it) as source and the target texture as destination.
        public void Render()
        {
            // Unity, in its built-in pipeline, first sends OnPreCull to the camera's scripts; this
            // stub never sends it.
            SendToScripts("OnPreRender");
            SendToScripts("OnPostRender");
            if (_renderedImage == null || _renderedImage.width != (int)TargetWidth || _renderedImage.height != (int)TargetHeight)
            {
                _renderedImage = new RenderTexture((int)TargetWidth, (int)TargetHeight, 24);
            }
            // With no target texture CopyTexture returns at once, so the source keeps what it held
            // before, where in Unity it would hold the frame just rendered.
            Graphics.CopyTexture(targetTexture, _renderedImage);
            SendToScripts("OnRenderImage", _renderedImage, targetTexture);
        }

        private void SendToScripts(string message, params object[] arguments)
        {
            foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
            {
                if (script.isActiveAndEnabled)
                {
                    Lifecycle.Call(script, message, arguments);
                }
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 cameraSpace = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(cameraSpace.x, cameraSpace.y, cameraSpace.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -cameraSpace.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float ndcX = position.x * 2f - 1f;
            float ndcY = position.y * 2f - 1f;
            Vector3 cameraSpace;
            if (orthographic)
            {
                cameraSpace = new Vector3(ndcX * orthographicSize * aspect, ndcY * orthographicSize, -position.z);
            }
            else
            {
                float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                cameraSpace = new Vector3(ndcX * tan * aspect * position.z, ndcY * tan * position.z, -position.z);
            }
            return cameraToWorldMatrix.MultiplyPoint3x4(cameraSpace);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(ScreenToViewportPoint(pos));

        public Ray ViewportPointToRay(Vector3 pos)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        internal override void DestroyNow()
        {
            Cameras.Remove(this);
            base.DestroyNow();
        }
    }
}
