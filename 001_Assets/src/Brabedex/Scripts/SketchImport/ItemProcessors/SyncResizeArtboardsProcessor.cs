/*
 * Resizes artboards to the size most common among the root node's children, as one undoable step
 * that wraps ResizeArtboardsCommand. The target size is worked out once in the constructor. The
 * current artboard size and children offset are kept as the old state, and the offset is also
 * reused unchanged in the new state. Execute and Undo just forward to that command.
 */
using System;
using System.Linq;
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.SyncImport;
using Brabedex.Scripts.SyncImport.Data;
using Brabedex.Scripts.SyncImport.Processors;
using UnityEngine;

namespace Brabedex.Scripts.SketchImport.ItemProcessors {
  public class SyncResizeArtboardsProcessor : SyncProcessorBase {

    readonly ResizeArtboardsCommand _resizeCommand;

    public SyncResizeArtboardsProcessor(SyncCommandBase command, Workspace workspace, ISyncNode root) : base(command) {
      // Children without a size are skipped, the rest are grouped by size, and the largest group
      // wins: sizes 100x200, 100x200 and 50x50 give 100x200.
      var sizeAndCount = root.Children.Where(l => l.Size != null).Select(l => l.Size.Value).GroupBy(s => s).MaxBy(g => g.Count());
      _resizeCommand = new ResizeArtboardsCommand(workspace, workspace.Current,
          new SizeAndOffset(
            workspace.Current.Properties.ArtboardSize,
            workspace.Current.Properties.ArtboardChildrenOffset
            ),
          new SizeAndOffset(
            sizeAndCount.Value.Element.Key,
            workspace.Current.Properties.ArtboardChildrenOffset
            ),
          Vector2.zero);
      _resizeCommand.SetKeepSelection(false);
    }

    public override void Execute(Workspace workspace) {
      _resizeCommand.Execute();
    }

    public override void Undo(Workspace workspace) {
      _resizeCommand.Undo();
    }
  }
}
