/*
 * Platform flags. AppFileName is Brabedex.exe in the app domain's base directory, not in the
 * working directory.
 */
using System;
using System.IO;

namespace Assets.Brabedex.Scripts.Constants
{
    public class PlatformSettings
    {
        public static readonly bool IsMultiWindow = true;
        public static readonly string AppFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Brabedex.exe");
    }
}
