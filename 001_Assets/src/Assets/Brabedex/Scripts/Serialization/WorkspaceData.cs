/*
 * Takes a serializable snapshot of a workspace: its root symbol, the list of symbols, properties,
 * media, path, preview, and the data version written. After deserialization, Initialize must run
 * to hand the snapshot back. It binds the root and every symbol to the workspace before
 * Symbols.Load, then applies the properties and the preview.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.Serialization.Media;
using Brabedex.Scripts.Serialization.Path;
using Brabedex.Scripts.WorkspaceParts;

namespace Assets.Brabedex.Scripts.Serialization
{
  [System.Serializable]
  [JsonTypeName("Workspace")]
  public class WorkspaceData
  {
    public List<SymbolData> Symbols = new List<SymbolData>();
    public SymbolData Root;
    public WorkspaceProperties Properties;
    public MediaData Media;
    public PathData Path;
    public PreviewData Preview;
    public float DataVersion;

    public WorkspaceData(Workspace workspace)
    {
      Root = workspace.Root.Serialize();
      Root.Initialize(workspace);

      // Stamping the current version lets a later load skip version converters whose Version is
      // not above this value.
      DataVersion = BrabedexConstants.Version;

      // A new list is built here, so adding to or removing from the workspace's list later does
      // not change this snapshot.
      Symbols = new List<SymbolData>(workspace.Symbols.Symbols);

      Properties = new WorkspaceProperties(workspace);
      Media = workspace.MediaManager.Serialize();
      Path = workspace.SymbolsContoller.Path.Serialize();
      Preview = new PreviewData(workspace.Preview);
    }

    public WorkspaceData()
    {
    }

    public void Initialize(WorkspaceBase workspace)
    {
      Root.Initialize(workspace);
      foreach (var symbol in Symbols)
        symbol.Initialize(workspace);
      workspace.Symbols.Load(this, workspace);
      // Properties and Preview can be null after deserialization, so each is applied only when
      // present.
      Properties?.Load(workspace);
      Preview?.Load(workspace);
    }
  }
}
