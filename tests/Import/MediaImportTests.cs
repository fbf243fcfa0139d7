using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Brabedex.Scripts.WorkspaceItems;
using TELVOZO.Win32;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Import
{
    public class MediaImportTests : EditorHost
    {
        [Fact]
        public void DroppedImageBecomesAnImageOnTheArtboard()
        {
            var file = Path.Combine(Application.RootFolder, "dropped.jpg");
            new System.Drawing.Bitmap(40, 30).Save(file, System.Drawing.Imaging.ImageFormat.Jpeg);

            UnityDragAndDropHook.DropFiles(new List<string> { file }, new POINT());
            Step(30);

            var item = (Rectangle) Workspace.SelectedArtboard.GetChildren().Single();
            Assert.Equal("dropped", item.ItemName);
            Assert.NotNull(item.MediaFile);
            Assert.Equal(new Vector2(40, 30), item.SizeAbs);
        }
    }
}
