// Stand-in for the Unity engine: UnityEngine.Resources. There are no assets here: every load finds nothing.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => null;
    }
}
