namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// The web player's scene: WebPlayerRoot with its canvas.
    /// </summary>
    public static class WebPlayerScene
    {
        public static void Build()
        {
        }

        public static string Shows() => string.Empty;
    }
}
