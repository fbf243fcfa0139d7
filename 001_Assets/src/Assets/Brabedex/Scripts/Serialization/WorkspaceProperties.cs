using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.WorkspaceParts;

namespace Assets.Brabedex.Scripts.Serialization
{
    /// <summary>
    /// The document's own settings beside its symbols, media, path and preview. Their values live
    /// in the root symbol's properties, so nothing is kept here apart from the entry itself.
    /// </summary>
    [System.Serializable]
    [JsonTypeName("WorkspaceProperties")]
    public class WorkspaceProperties
    {
        public WorkspaceProperties()
        {
        }

        public WorkspaceProperties(Workspace workspace)
        {
        }

        public void Load(WorkspaceBase workspace)
        {
        }
    }
}
