// Stand-in for the Unity engine: UnityEngine.EventSystems.RaycastResult.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Lacks Unity's isValid, Clear and displayIndex members.
    /// </summary>
    public struct RaycastResult
    {
        private GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
            set { _gameObject = value; }
        }

        public BaseRaycaster module;

        public float distance;

        public float index;

        public int depth;

        public int sortingLayer;

        public int sortingOrder;

        public Vector3 worldPosition;

        public Vector3 worldNormal;

        public Vector2 screenPosition;
    }
}
