/*
 * Lists the three ways a preview can be shown: windowed, hidden or full screen.
 */
namespace Assets.Brabedex.Scripts.Preview
{
    public enum PreviewState
    {
        Window,
        Hidden,
        FullScreen
    }
}
