// Stand-in for the Unity engine: UnityEngine.SystemInfo, read from the machine the program runs on.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get
            {
                // The family follows Application.platform, which a host may set, while the version
                // always comes from Environment.OSVersion of the machine the program runs on, so
                // the two can disagree; in Unity the platform is read-only and both describe the
                // same device.
                switch (operatingSystemFamily)
                {
                    case OperatingSystemFamily.Windows:
                        return "Windows " + Environment.OSVersion.Version + (Environment.Is64BitOperatingSystem ? " 64bit" : string.Empty);
                    case OperatingSystemFamily.MacOSX:
                        return "Mac OS X " + Environment.OSVersion.Version;
                    default:
                        return "Linux " + Environment.OSVersion.Version + (Environment.Is64BitOperatingSystem ? " 64bit" : string.Empty);
                }
            }
        }

        public static OperatingSystemFamily operatingSystemFamily
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                        return OperatingSystemFamily.Windows;
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXEditor:
                        return OperatingSystemFamily.MacOSX;
                    case RuntimePlatform.LinuxPlayer:
                    case RuntimePlatform.LinuxEditor:
                        return OperatingSystemFamily.Linux;
                    default:
                        return OperatingSystemFamily.Other;
                }
            }
        }

        // A stable hash of the machine and user names, as the engine derives one from the hardware.
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    StringBuilder text = new StringBuilder();
                    foreach (byte b in hash)
                    {
                        text.Append(b.ToString("x2"));
                    }
                    return text.ToString();
                }
            }
        }
    }

    public enum OperatingSystemFamily
    {
        Other,
        MacOSX,
        Windows,
        Linux
    }
}
