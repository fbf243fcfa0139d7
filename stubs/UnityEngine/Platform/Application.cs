// Stand-in for the Unity engine: UnityEngine.Application. Its folders lie under Application.RootFolder,
// which a host sets (default: "UnityEngineHost" under the system temp folder). OpenURL opens nothing but
// keeps the last address in LastOpenedURL, for a host to follow; logMessageReceived hands on Debug's
// messages; Quit asks wantsToQuit, sends OnApplicationQuit and raises quitting, and ends nothing itself:
// a host that runs the frames stops on quitting (so CancelQuit has nothing to stop).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _rootFolder = Path.Combine(Path.GetTempPath(), "UnityEngineHost");

        public static event Func<bool> wantsToQuit;

        public static event Action quitting;

        // Raised with each message that Debug logs, as a host's console shows it.
        public static event LogCallback logMessageReceived;

        internal static void ReceiveLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static string RootFolder
        {
            get => _rootFolder;
            set => _rootFolder = value;
        }

        private static string Folder(string name)
        {
            string path = Path.Combine(_rootFolder, name);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        public static string dataPath => Folder("Data");

        public static string persistentDataPath => Folder("PersistentData");

        public static string temporaryCachePath => Folder("TemporaryCache");

        public static string streamingAssetsPath => Folder(Path.Combine("Data", "StreamingAssets"));

        public static string version { get; set; } = "1.0";

        // The address of the page that hosts the web player; a host sets it (empty elsewhere).
        public static string absoluteURL { get; set; } = string.Empty;

        public static RuntimePlatform platform { get; set; } = DetectPlatform();

        public static bool isEditor { get; set; }

        public static bool isPlaying => true;

        public static int targetFrameRate { get; set; } = -1;

        private static bool _isFocused = true;

        public static bool isFocused
        {
            get => _isFocused;
            set
            {
                if (_isFocused == value)
                {
                    return;
                }
                _isFocused = value;
                foreach (GameObject go in GameObject.AllGameObjects.ToArray())
                {
                    if (go.activeInHierarchy)
                    {
                        go.SendEngineMessage("OnApplicationFocus", value);
                    }
                }
            }
        }

        private static RuntimePlatform DetectPlatform()
        {
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Win32NT:
                    return RuntimePlatform.WindowsPlayer;
                case PlatformID.MacOSX:
                    return RuntimePlatform.OSXPlayer;
                default:
                    return RuntimePlatform.LinuxPlayer;
            }
        }

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null)
            {
                foreach (Func<bool> handler in wantsToQuit.GetInvocationList())
                {
                    if (!handler())
                    {
                        return;
                    }
                }
            }
            foreach (GameObject go in GameObject.AllGameObjects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    go.SendEngineMessage("OnApplicationQuit", null);
                }
            }
            quitting?.Invoke();
        }

        [Obsolete("Use Application.wantsToQuit instead")]
        public static void CancelQuit()
        {
        }

        // The address that OpenURL was given last (null before any).
        public static string LastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
        }
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }
}
