// Stand-in for the Unity engine: UnityEngine.LayerMask. Layers 0-7 have Unity's built-in names;
// LayerMask.Names can name the others.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int _mask;

        public int value
        {
            get => _mask;
            set => _mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask._mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { _mask = intVal };
    }
}
