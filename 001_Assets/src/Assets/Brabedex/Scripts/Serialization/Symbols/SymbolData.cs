/*
 * Holds one symbol in serialized form (name, artboards, properties and an update counter) and
 * builds a live Symbol from it on demand, caching the result. Serialize captures a live symbol and
 * bumps Version. Deserialize builds a new Symbol from the data. GetSymbol returns the cached
 * symbol, first writing it back into the data if SetDirty was called. The workspace must be set by
 * a constructor or Initialize before deserializing, because symbol building and property lookups
 * go through it. ChangeEvent and NameChangeEvent notify listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.GameObjects;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Data;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.Extensions;
using FullSerializer;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.WorkspaceParts;

namespace Assets.Brabedex.Scripts.Serialization.Symbols
{
  [JsonTypeName("Symbol")]
  public class SymbolData : ISerializationConfig
  {
    /// <summary>
    /// Backing field for Name, so that NameChangeEvent is raised only when the value actually
    /// changes.
    /// </summary>
    private string _name;

    public ArtboardsRootData Artboards;

    /// <summary>
    /// Incremented by both Serialize and ReplaceContent, so it grows with every content update.
    /// </summary>
    public int Version;
    public SymbolProperties Properties = new SymbolProperties();

    #region Events
    public event Action<SymbolData> ChangeEvent;
    public event Action<SymbolData> NameChangeEvent;

    #endregion Events

    private Symbol _cachedSymbol;

    /// <summary>
    /// Set by SetDirty and checked through Use in TryUpdate to decide whether the cached symbol
    /// must be written back.
    /// </summary>
    private readonly Flag _isDirty = new Flag();

    public SymbolData(string name, Workspace workspace)
    {
      Name = name;
      

      Workspace = workspace;
    }

    public SymbolData(Symbol symbol)
    {
      // A workspace is required before serializing, since later deserialization and
      // GetPropertyValue both read Workspace.
      if (symbol.Workspace == null)
        throw new Exception($"symbol.Workspace can't be null");

      Workspace = symbol.Workspace;
      Serialize(symbol);
    }

    public SymbolData()
    {
    }

    public int DefaultArtboardIndex { get { return 0; } }

    public int ArtboardsCount
    {
      // Requires Artboards to be set, either by Serialize or by deserialization.
      get { return Artboards.Children.Count; }
    }

    public IEnumerable<string> ArtboardNames
    {
      // Every artboard child is cast to ArtboardData, so a child of any other type makes the cast
      // throw.
      get { return Artboards.Children.Select(a => ((ArtboardData) a).Name); }
    }

    [fsProperty] public string Name
    {
      get { return _name; }
      set
      {
        if (_name != value)
        {
          _name = value;
          NameChangeEvent.Dispatch(this);
        }
      }
    }

    [fsIgnore] public WorkspaceBase Workspace { get; private set; }

    public bool IsLoaded
    {
      // True only when a live symbol is cached and serialized artboards exist.
      get { return _cachedSymbol != null && Artboards != null; }
    }

    public void UpdateSerialization()
    {
      // Writes the cached live symbol back into this data; a cached symbol must exist.
      Serialize(_cachedSymbol);
    }

    public void Initialize(WorkspaceBase workspace)
    {
      Workspace = workspace;
    }

    public void Serialize(Symbol symbol)
    {
      Version++;
      Name = symbol.Name;

      // This object is passed as the serialization config, so OnSerialize and GetPropertyValue are
      // called back while the artboard tree is serialized.
      Artboards = (ArtboardsRootData)symbol.Root.Serialize(this);

      Properties = symbol.Properties;

      DispatchChange();
    }

    public void DispatchChange()
    {
      ChangeEvent.Dispatch(this);
    }

    public Symbol GetCachedSymbol()
    {
      return _cachedSymbol;
    }

    public Symbol GetSymbol()
    {
      // Pending edits on the cached symbol are flushed into the data first; if nothing is cached
      // yet, a symbol is built from the data with no config.
      TryUpdate();
      if (_cachedSymbol == null)
        CacheSymbol(null);
      return _cachedSymbol;
    }

    private void CacheSymbol(DeserializationConfig config)
    {
      // A cached symbol is never silently replaced; DestroyCache must run before a new one is
      // built.
      if (_cachedSymbol != null)
        throw new Exception("Symbol already cached");

      _cachedSymbol = Deserialize(Workspace, config);
    }

    public void TryUpdate()
    {
      // Use is evaluated before the cache check, so it runs even when no symbol is cached.
      if (_isDirty.Use() && _cachedSymbol != null)
        UpdateSerialization();
    }

    public void SetDirty()
    {
      _isDirty.SetOn();
    }

    public Symbol Deserialize(WorkspaceBase workspace, DeserializationConfig config)
    {
      var symbol = new Symbol(workspace,Name);
      symbol.Data = this;
      using (new GameObjectActive(symbol.GameObject))
      {
        // With no artboards, the result is a symbol that has only its name and is left without
        // these properties or artboards.
        if (Artboards != null)
        {
          symbol.Properties = Properties;

          // One items processor is made for each deserialization. It is passed into the artboard
          // tree before the items are built, and it is told when the symbol is complete; the null
          // check guards only that last call.
          var itemsProcessor = workspace.CreateItemsProcessor();
          Artboards.Initialize(itemsProcessor);

          var artboards = Artboards.Deserialize(symbol, config);
          symbol.SetArtboards(artboards);

          // Runs only after every artboard has been built and set on the symbol, since it receives
          // the full artboard list.
          Artboards.RestoreItemsDependent(symbol, artboards, config);
          if (itemsProcessor != null)
          {
            itemsProcessor.OnSymbolLoaded(symbol);
          }
        }
      }

      // The root is disabled before OnDeserialized, so every freshly built symbol starts out
      // disabled.
      symbol.Root.SetEnabled(false);
      symbol.OnDeserialized();

      return symbol;
    }

    public void DestroyCache()
    {
      if (_cachedSymbol != null)
      {
        _cachedSymbol.Destroy();
        _cachedSymbol = null;
      }
    }

    /// <summary>
    /// Called for each item during serialization; when the item is a SymbolItem, its data must be a
    /// SymbolItemData, which is then bound to it.
    /// </summary>
    public void OnSerialize(ISerializable item, ISerializedItemData data)
    {
      var symbolItem = item as SymbolItem;
      if (symbolItem != null)
        ((SymbolItemData)data).BindToItem(symbolItem);
    }

    /// <summary>
    /// Always true, so the serializer asks this object for property values, and it answers with the
    /// workspace's initial value for that property.
    /// </summary>
    public bool IsGetPropertyValue
    {
      get { return true; }
    }

    public object GetPropertyValue(ItemBase item, string property)
    {
      return Workspace.GetInitialPropertyValue(item, property);
    }

    public void ReplaceContent(SymbolData symbol)
    {
      // The old live symbol is destroyed first, so the next GetSymbol rebuilds it from the copied
      // content. The copies are deep JSON round trips, so the two symbols share no artboard or
      // property objects.
      DestroyCache();
      Version++;
      Artboards = BrabedexJsonUtil.Copy(symbol.Artboards);
      Properties = BrabedexJsonUtil.Copy(symbol.Properties);
      DispatchChange();
    }

    public SymbolData Copy(string newName = null)
    {
      // The JSON round trip drops the workspace, events and cache, so the copy is reattached to
      // this workspace. Its live symbol is built at once with RestoreId false, so saved item ids
      // are not restored onto the new items.
      SymbolData symbol = BrabedexJsonUtil.Copy(this);
      symbol.Name = newName ?? Name;
      symbol.Initialize(Workspace);
      symbol.CacheSymbol(new DeserializationConfig
      {
        RestoreId = false,
      });

      return symbol;
    }

    public void Destroy()
    {
      _cachedSymbol?.Destroy();
    }

    public ArtboardData GetArtboardData(string name)
    {
      return Artboards.GetArtboard(name);
    }

    private static readonly string FontProperty = ItemProperty.Font.ToString();
  }
}
