// Stand-in for the Unity engine: UnityEngine.Canvas. A root canvas drives its RectTransform as Unity does:
// in ScreenSpaceOverlay (or ScreenSpaceCamera without a camera) it covers the screen in pixel units
// (world position = screen pixels); in ScreenSpaceCamera it stands planeDistance in front of its camera,
// filling the view. This is refreshed when the canvas is enabled and twice each EngineLoop.Step (before
// Update and after LateUpdate). Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private static readonly List<Canvas> Canvases = new List<Canvas>();
        private float _scaleFactor = 1f;
        private RenderMode _renderMode = RenderMode.ScreenSpaceOverlay;

        static Canvas()
        {
            EngineLoop.BeforeUpdate += UpdateRootCanvases;
            EngineLoop.AfterLateUpdate += UpdateRootCanvases;
        }

        public RenderMode renderMode
        {
            get => _renderMode;
            set
            {
                _renderMode = value;
                DriveRootTransform();
            }
        }

        public Camera worldCamera { get; set; }

        public float planeDistance { get; set; } = 100f;

        public float scaleFactor
        {
            get => _scaleFactor;
            set
            {
                _scaleFactor = value;
                DriveRootTransform();
            }
        }

        public float referencePixelsPerUnit { get; set; } = 100f;

        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }

        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas canvas = t.GetComponent<Canvas>();
                    if (canvas != null)
                    {
                        root = canvas;
                    }
                }
                return root;
            }
        }

        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);

        private static void UpdateRootCanvases()
        {
            foreach (Canvas canvas in Canvases.ToArray())
            {
                canvas.DriveRootTransform();
            }
        }

        private void OnEnable()
        {
            if (!Canvases.Contains(this))
            {
                Canvases.Add(this);
            }
            DriveRootTransform();
        }

        private void OnDisable()
        {
            Canvases.Remove(this);
        }

        private void DriveRootTransform()
        {
            if (WasDestroyed || gameObject == null || !isActiveAndEnabled || !isRootCanvas || _renderMode == RenderMode.WorldSpace)
            {
                return;
            }
            if (!(transform is RectTransform rect))
            {
                return;
            }
            // The size always comes from Screen here, even in ScreenSpaceCamera, where Unity sizes
            // the canvas to the camera's pixel rect (its viewport or its target texture).
            float width = Screen.width;
            float height = Screen.height;
            Vector2 size = new Vector2(width / _scaleFactor, height / _scaleFactor);
            if (rect.anchorMin != Vector2.zero)
            {
                rect.anchorMin = Vector2.zero;
            }
            if (rect.anchorMax != Vector2.zero)
            {
                rect.anchorMax = Vector2.zero;
            }
            if (rect.pivot != new Vector2(0.5f, 0.5f))
            {
                rect.pivot = new Vector2(0.5f, 0.5f);
            }
            if (rect.sizeDelta != size)
            {
                rect.sizeDelta = size;
            }
            if (_renderMode == RenderMode.ScreenSpaceCamera && worldCamera != null)
            {
                Camera cam = worldCamera;
                float worldPerPixel = cam.orthographic
                    ? 2f * cam.orthographicSize / cam.pixelHeight
                    : 2f * planeDistance * (float)System.Math.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) / cam.pixelHeight;
                float scale = worldPerPixel * _scaleFactor;
                rect.localScale = new Vector3(scale, scale, scale);
                rect.rotation = cam.transform.rotation;
                rect.position = cam.transform.position + cam.transform.forward * planeDistance;
            }
            else
            {
                rect.localScale = new Vector3(_scaleFactor, _scaleFactor, _scaleFactor);
                rect.rotation = Quaternion.identity;
                rect.position = new Vector3(width * 0.5f, height * 0.5f, 0f);
            }
        }
    }

    [System.Flags]
    public enum AdditionalCanvasShaderChannels
    {
        None = 0,
        TexCoord1 = 1,
        TexCoord2 = 2,
        TexCoord3 = 4,
        Normal = 8,
        Tangent = 16
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }
}
