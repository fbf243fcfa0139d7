using System;
using Microsoft.Win32;

namespace Assets.Externals.Telriren.UnityUtils.Platforms
{
    public static class WindowsUtil
    {
        // Registers, for the current user, a URL scheme whose links open the application with the link
        // as its argument. Only Windows has the registry.
        public static void RegisterUriScheme(string scheme, string friendlyName, string applicationPath)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + scheme))
            {
                key.SetValue(string.Empty, "URL:" + friendlyName);
                key.SetValue("URL Protocol", string.Empty);
                using (RegistryKey command = key.CreateSubKey(@"shell\open\command"))
                {
                    command.SetValue(string.Empty, $"\"{applicationPath}\" \"%1\"");
                }
            }
        }
    }
}
