/*
 * Win32 interop types for user32 window queries. POINT and RECT mirror the native point and
 * rectangle layouts. Window wraps P/Invoke calls that enumerate a thread's windows, read their
 * bounds and visibility, and fetch class name and title. The private extern overloads fill a
 * caller-sized StringBuilder, and the public string wrappers trim it to the character count the
 * API reports.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace TELVOZO.Win32
{
    /// <summary>
    /// Keep the field order x then y: C# structs default to sequential layout, and the native POINT
    /// is laid out in that order.
    /// </summary>
    public struct POINT
    {
        public int x;
        public int y;

        public POINT(int aX, int aY)
        {
            x = aX;
            y = aY;
        }
        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public override string ToString()
        {
            return "(" + Left + ", " + Top + ", " + Right + ", " + Bottom + ")";
        }
    }

    //http://pinvoke.net/default.aspx/user32.EnumThreadWindows
    public static class Window
    {
	    [DllImport("user32.dll")]
	    public static extern bool EnumThreadWindows(uint dwThreadId, EnumThreadDelegate lpfn, nint lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool GetWindowRect(nint hwnd, out RECT lpRect);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(nint hWnd);

        [DllImport("user32.dll", SetLastError=true, CharSet=CharSet.Auto)]
        private static extern int GetClassName(nint hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", SetLastError=true, CharSet=CharSet.Auto)]
        private static extern int GetWindowTextLength(nint hWnd);

        [DllImport("user32.dll", SetLastError=true,  CharSet=CharSet.Unicode)]
        private static extern int GetWindowText(nint hWnd, StringBuilder lpString, int nMaxCount);
        
        public static string GetClassName(nint hWnd)
        {
            var lpClassName = new StringBuilder(256);
            // nRet is the number of characters copied, and it is zero on failure, so a failed call
            // yields an empty string.
            int nRet = GetClassName(hWnd, lpClassName, 256);
            return lpClassName.ToString(0, nRet);
        }
        
        public static string GetWindowText(nint hWnd)
        {
            // The two extra chars leave room for the terminator. For example, a 5-char title gives
            // a 7-char buffer, rc is 5, and ToString(0, 5) returns the title.
            int length = GetWindowTextLength(hWnd) + 2;
            var sb = new StringBuilder(length);
            int rc = GetWindowText(hWnd, sb, length);
            return sb.ToString(0, rc);
        }
    }
}
