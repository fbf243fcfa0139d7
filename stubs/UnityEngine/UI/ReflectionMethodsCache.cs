// Stand-in for the Unity engine: UnityEngine.UI.ReflectionMethodsCache.
// Unity looks the physics queries up by reflection, as the physics modules may be absent; here the
// 2D ray query is Physics2D's.
namespace UnityEngine.UI
{
    public class ReflectionMethodsCache
    {
        public delegate RaycastHit2D[] GetRayIntersectionAllCallback(Ray r, float f, int i);

        public GetRayIntersectionAllCallback getRayIntersectionAll = Physics2D.GetRayIntersectionAll;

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
