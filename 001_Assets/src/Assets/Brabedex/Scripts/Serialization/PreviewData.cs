/*
 * Captures a preview panel's position, size and background color for serialization and puts them
 * back onto a workspace's preview. The panel constructor reads the values from the panel's
 * RectTransform. Load applies them only when the target is a Workspace and a size was stored.
 */
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Serialization
{
    [JsonTypeName("Preview")]
    public class PreviewData
    {
        public SerializableVector2 Position;
        public SerializableVector2 Size;
        public SerializableColor Color = PreviewPanel.TransparentColor;

        public PreviewData(PreviewPanel panel)
        {
            Position = panel.RectTransform.localPosition;
            Size = panel.RectTransform.rect.size;
            Color = panel.BackgroundColor;
        }

        public PreviewData()
        {
        }

        public void Load(WorkspaceBase workspaceBase)
        {
            var data = workspaceBase as Workspace;
            // A zero Size counts as no stored preview, so the preview keeps its current layout and
            // color.
            if (data != null && Size != Vector2.zero)
            {
                data.Preview.SetDimensions(Position, Size);
                data.Preview.BackgroundColor = Color;
            }
        }
    }
}
