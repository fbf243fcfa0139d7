// Stand-in for the Unity engine: UnityEngine.UI.ReflectionMethodsCache.
// Unity finds the physics queries by reflection; there is no 2D physics here, so the query is absent
// and the raycasters that ask for it find nothing.
namespace UnityEngine.UI
{
    public class ReflectionMethodsCache
    {
        public delegate RaycastHit2D[] GetRayIntersectionAllCallback(Ray r, float f, int i);

        public GetRayIntersectionAllCallback getRayIntersectionAll = null;

        private static ReflectionMethodsCache _singleton;

        public static ReflectionMethodsCache Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new ReflectionMethodsCache();
                }
                return _singleton;
            }
        }
    }
}
