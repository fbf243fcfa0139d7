namespace Assets.Telriren.UnityUtils.InputProcessing
{
    // The state that a modifier key must have for a key combination to match.
    public enum KeyState
    {
        Released,
        On,
        Any
    }
}
