namespace Assets.Brabedex.Scripts.Preview
{
    public enum PreviewState
    {
        Hidden,
        Window,
        FullScreen
    }
}
