/*
 * Holds an outline's settings: whether it is drawn, its width and its serializable color.
 */
using Assets.Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public interface IStroke
    {
        bool IsStrokeEnabled { get; set; }
        float StrokeWidth { get; set; }
        SerializableColor StrokeColor { get; set; }
    }
}
