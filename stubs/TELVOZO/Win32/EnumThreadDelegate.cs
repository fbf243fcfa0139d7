/*
 * Stand-in for the TELVOZO Win32 drag-and-drop hook's EnumThreadDelegate: the callback that
 * user32's EnumThreadWindows calls with each window of a thread.
 */
namespace TELVOZO.Win32
{
    public delegate bool EnumThreadDelegate(nint hWnd, nint lParam);
}
