// Stand-in for the Unity engine: UnityEngine.Application. Its folders lie under Application.RootFolder,
// which a host sets (default: "UnityEngineHost" under the system temp folder). OpenURL records the URL
// in OpenedUrls instead of opening it; Quit asks wantsToQuit, sends OnApplicationQuit (where CancelQuit
// stops it), then sets IsQuitRequested and raises quitting.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string _rootFolder = Path.Combine(Path.GetTempPath(), "UnityEngineHost");

        public static event LogCallback logMessageReceived;

        public static event Func<bool> wantsToQuit;

        public static event Action quitting;

        public static readonly List<string> OpenedUrls = new List<string>();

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

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        public static bool IsQuitRequested { get; private set; }

        private static bool _quitCancelled;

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
            _quitCancelled = false;
            foreach (GameObject go in GameObject.AllGameObjects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    go.SendEngineMessage("OnApplicationQuit", null);
                }
            }
            if (_quitCancelled)
            {
                return;
            }
            IsQuitRequested = true;
            quitting?.Invoke();
        }

        // Called from OnApplicationQuit, keeps the application running.
        [Obsolete("Use Application.wantsToQuit instead")]
        public static void CancelQuit()
        {
            _quitCancelled = true;
        }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
        WSAPlayerX86 = 18,
        WSAPlayerX64 = 19,
        WSAPlayerARM = 20
    }
}
