/*
 * Points a rectangle's media file at the resource imported for a layer and renames that resource
 * to the layer's name; Undo puts both back. The resource and its old display name are looked up on
 * the first Execute only. The previous media file is recorded on every Execute.
 */
using Assets.Telriren.UnityTools.Util;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Media;
using Brabedex.Scripts.SyncImport;
using Brabedex.Scripts.SyncImport.Data;
using Brabedex.Scripts.SyncImport.Processors;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.SketchImport.ItemProcessors {
  public class UpdateSyncResource {

    readonly ISyncNode _layer;
    MediaResource _resource;
    readonly SyncCommandBase _command;
    readonly Workspace _workspace;
    readonly Flag _firstExecute = new Flag(true);
    string _oldMediaFile;
    string _oldName;

    public UpdateSyncResource(SyncCommandBase command, Workspace workspace, ISyncNode layer) {
      _command = command;
      _workspace = workspace;
      _layer = layer;
    }

    public void Execute(Rectangle item) {
      _oldMediaFile = item.MediaFile;
      if (_firstExecute.Use()) {
        var resourceId = _command.GetResourceFileName(_layer.Id);
        _resource = _workspace.MediaManager.TryGetResourceById(resourceId);
        _oldName = _resource?.DisplayName;
      }
      // A layer without graphics, or a resource that was not found, leaves the rectangle with no
      // media file.
      item.MediaFile = _layer.HasGraphics ? _resource?.ResourceFileName : null;
      _resource?.SetDisplayName(_layer.Name);
    }

    public void Undo(Rectangle item) {
      item.MediaFile = _oldMediaFile;
      _resource?.SetDisplayName(_oldName);
    }

  }

}
