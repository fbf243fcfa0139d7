// Stand-in for the Unity engine: UnityEngine.Renderer, LineRenderer and SpriteRenderer. They keep their settings; nothing
// is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;

        // Like Unity, the renderer makes its own material on first access.
        public Material material
        {
            get => _material ?? (_material = new Material(Shader.Find("Sprites/Default")));
            set => _material = value;
        }

        public int sortingLayerID { get; set; }

        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get => _positions.Length;
            set => System.Array.Resize(ref _positions, value);
        }

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;
    }
}
