// Stand-in for the Unity engine: UnityEngine.Logger, which writes through Debug.
namespace UnityEngine
{
    public class Logger
    {
        public void Log(LogType logType, object message)
        {
            switch (logType)
            {
                case LogType.Warning:
                    Debug.LogWarning(message);
                    break;
                case LogType.Error:
                case LogType.Exception:
                    Debug.LogError(message);
                    break;
                default:
                    Debug.Log(message);
                    break;
            }
        }
    }
}
