namespace Assets.Telriren.UnityUtils.UnityConstants
{
    // The numbers are the engine's mouse button indices (and PointerEventData.InputButton values).
    public enum MouseButton
    {
        Left = 0,
        Right = 1,
        Middle = 2
    }
}
