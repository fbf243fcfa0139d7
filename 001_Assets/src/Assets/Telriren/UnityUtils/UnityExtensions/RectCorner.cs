namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    // In the order of RectTransform.GetWorldCorners.
    public enum RectCorner
    {
        BottomLeft,
        TopLeft,
        TopRight,
        BottomRight
    }
}
