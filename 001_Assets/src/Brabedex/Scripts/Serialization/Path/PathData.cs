using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;

namespace Brabedex.Scripts.Serialization.Path
{
    /// <summary>
    /// The path of edited symbols, from the document down to the one being edited, and the
    /// artboard selected in it
    /// </summary>
    [Serializable]
    [JsonTypeName("Path")]
    public class PathData
    {
        public List<PathItemData> Items = new List<PathItemData>();
        public string SelectedArtboard;

        public PathData()
        {
        }

        public PathData(Workspace workspace, List<PathItem> path)
        {
            // The item being edited keeps its position only when another is opened: take it now.
            path.Last().TryRefreshSavedPosition(workspace);
            Items = path.Select(p => p.Serialize()).ToList();
            SelectedArtboard = workspace.SelectedArtboard?.ItemName;
        }
    }
}
