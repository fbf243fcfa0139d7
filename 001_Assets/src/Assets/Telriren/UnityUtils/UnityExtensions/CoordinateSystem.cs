namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    // How a RectTransform size is read and written: IgnoreAnchorsAndPivot works on the rect itself
    // (the size it really has) instead of the sizeDelta that is relative to the anchors.
    public enum CoordinateSystem
    {
        IgnoreAnchorsAndPivot
    }
}
