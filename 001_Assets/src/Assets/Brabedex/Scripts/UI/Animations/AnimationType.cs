namespace Assets.Brabedex.Scripts.UI.Animations
{
    public enum AnimationType
    {
        None,
        Animate,
        DefaultDuration,
        NoCorrespondingObject,
        CorrespondingObjectHasDifferentType,
        PropertiesIdentical
    }
}
