// Stand-in for the Unity engine: the UnityEngine.Assertions namespace, which files import; no
// assertion is called.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
