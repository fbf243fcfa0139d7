// Stand-in for the Unity engine: UnityEngine.Logger, which files name in a using alias only.
namespace UnityEngine
{
    public class Logger
    {
    }
}
