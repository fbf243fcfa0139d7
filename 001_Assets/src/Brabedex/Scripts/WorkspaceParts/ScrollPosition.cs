/*
 * Serializable snapshot of the workspace scroll offset and zoom, which Apply writes back to the
 * scrollable container.
 */
using Assets.Brabedex.Scripts.UI;
using FullSerializer;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;

namespace Brabedex.Scripts.WorkspaceParts
{
    [JsonTypeName("ScrollPosition")]
    public class ScrollPosition
    {
        public SerializableVector2 ScrollContainerPosition;
        public float Zoom;

        /// <summary>
        /// Not serialized, so an instance created by deserialization needs Initialize before Apply.
        /// </summary>
        [fsIgnore]
        private Workspace _workspace;
                
        /// <summary>
        /// Used by deserialization; position and zoom stay at their defaults until the stored
        /// values are filled in.
        /// </summary>
        public ScrollPosition()
        {
        }

        public void Initialize(Workspace workspace)
        {
            _workspace = workspace;
        }
        
        /// <summary>
        /// Captures the current position and zoom, ready for Apply.
        /// </summary>
        public ScrollPosition(Workspace workspace)
        {
            _workspace = workspace;
            ScrollContainerPosition = workspace.ScrollableContainer.ContentPosition;
            Zoom = workspace.ScrollableContainer.Zoom;
        }

        public void Apply()
        {
            _workspace.ScrollableContainer.ContentPosition = ScrollContainerPosition;
            _workspace.ScrollableContainer.Zoom = Zoom;
        }
    }
}
