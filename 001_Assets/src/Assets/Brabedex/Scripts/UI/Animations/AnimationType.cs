/*
 * Enumerates Animate, DefaultDuration and three cases about a corresponding object or its
 * properties.
 */
namespace Assets.Brabedex.Scripts.UI.Animations
{
    public enum AnimationType
    {
        Animate,
        DefaultDuration,
        NoCorrespondingObject,
        CorrespondingObjectHasDifferentType,
        PropertiesIdentical
    }
}
