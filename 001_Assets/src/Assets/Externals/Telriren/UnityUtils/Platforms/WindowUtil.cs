/*
 * Gets the running process's main window handle and passes it to user32 to set the window title or
 * bring the window to the front. Both public calls go through GetMainWindow and do nothing when it
 * yields a zero handle.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Assets.Externals.Telriren.UnityUtils.Platforms
{
    // The application's main window, through the Windows API; elsewhere there is no window to change.
    public static class WindowUtil
    {
        public static void SetWindowTitle(string title)
        {
            IntPtr window = GetMainWindow();
            if (window != IntPtr.Zero)
            {
                SetWindowText(window, title);
            }
        }

        public static void SetForegroundWindow()
        {
            IntPtr window = GetMainWindow();
            if (window != IntPtr.Zero)
            {
                // Resolves to the extern overload taking a handle, not to the parameterless public
                // method of the same name.
                SetForegroundWindow(window);
            }
        }

        private static IntPtr GetMainWindow()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return IntPtr.Zero;
            }
            using (Process process = Process.GetCurrentProcess())
            {
                // The handle is zero when the process has no main window, and callers treat that
                // like a non-Windows platform.
                return process.MainWindowHandle;
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SetWindowText(IntPtr window, string text);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr window);
    }
}
