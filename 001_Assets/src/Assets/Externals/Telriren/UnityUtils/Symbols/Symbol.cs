/*
 * Wraps one symbol's live scene objects: an inactive GameObject under the workspace's symbols
 * container, the ArtboardsRoot holding its artboards, and a Transitions child. Artboards are built
 * by CreateArtboard and added to Root, and each artboard-change event reruns the home-artboard
 * check, which only the root symbol (null Name) uses. StartEdit records the workspace command
 * step, and EndEdit serializes into Data only if that step moved, so the two are called as a pair.
 * Destroy hides artboards before removing them and destroying the GameObject.
 */
using System;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.GameObjects;
using Assets.Externals.Telriren.UnityUtils.Symbols.Actions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Data;
using Assets.Brabedex.Scripts.Utils;
using Brabedex.Scripts.SketchImport;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.WorkspaceParts;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
  public class Symbol
  {
    public readonly WorkspaceBase Workspace;
    private readonly RectTransform _transform;
    public readonly string Name;
    public readonly GameObject GameObject;
    public ArtboardsRoot Root { get; private set; }
    public SymbolProperties Properties = new SymbolProperties();
    private readonly Lazy<SketchObjectsCache> _sketchObjects = new Lazy<SketchObjectsCache>();
    private readonly Lazy<SketchObjectsCache> _xdObjects = new Lazy<SketchObjectsCache>();
    public Brabedex.Scripts.Serialization.Symbols.SymbolData Data;
    /// <summary>
    /// The command step recorded by StartEdit. EndEdit compares the current step against it.
    /// </summary>
    private int _startEditStep;

    /// <summary>
    /// Returns the first artboard's offset, or zero when there are no artboards.
    /// </summary>
    public Vector2 ChildrenOffset => ArtboardsCount == 0 ? Vector2.zero : Root.GetChild(0).ChildrenOffset;
    public bool HasPreview { get; private set; }

    public readonly SymbolEvents Events = new SymbolEvents();
    public Transform Transitions { get; private set; }

    /// <summary>
    /// The document root is identified by a null name rather than a flag, so ToString returns null
    /// for it.
    /// </summary>
    public bool IsRoot => Name == null;

    public Symbol(WorkspaceBase workspace, string name)
    {
      Workspace = workspace;
      Name = name;

      GameObject = WorkspaceUtil.CreateSymbolGameObject(name);
      _transform = (RectTransform) GameObject.transform;
      _transform.SetParent(workspace.SymbolsContainer, false);
      // The symbol object starts inactive. CreateArtboard instantiates under a GameObjectActive
      // scope on this object.
      GameObject.SetActive(false);
      Root = GameObject.ForceComponent<ArtboardsRoot>();
      Root.Initialize(this, workspace.CreateItemsProcessor());
      Root.ArtboardsChangeEvent += OnArtboardsChanged;

      Transitions = new GameObject("Transitions").transform;
      Transitions.SetParent(GameObject.transform);
    }

    public Color NewArtboardColor => IsRoot ? WorkspaceConstants.ArtboardColor : WorkspaceConstants.SymbolArtboardColor;

    public SketchObjectsCache SketchObjects => _sketchObjects.Value;

    public SketchObjectsCache XDObjects => _xdObjects.Value;

    /// <summary>
    /// This reads Data, so Data must be set first. It indexes Root by the default index stored in
    /// the serialized data.
    /// </summary>
    public Artboard DefaultArtboard => GetArtboard(Data.DefaultArtboardIndex);

    public int ArtboardsCount => Root.Count;

    public bool HasTransitions
    {
      get { return !Events.IsEmpty || Root.Artboards.Any(a => !a.Transitions.IsEmpty); }
    }

    public Artboard HomeArtboard
    {
      get { return _homeArtboard; }
      set
      {
        if (_homeArtboard == value) return;
        // The flag on the old home is cleared only while that artboard still belongs to this
        // symbol, so an artboard now owned by another symbol keeps its flag.
        if (_homeArtboard != null && _homeArtboard.ParentSymbol == this)
        {
          _homeArtboard.IsHome = false;
        }

        _homeArtboard = value;
        if (_homeArtboard != null)
        {
          _homeArtboard.IsHome = true;
        }
      }
    }

    public void EndEdit()
    {
      // Example: StartEdit at step 5, then two commands run; step 7 is not 5, so Data is
      // rewritten. With no commands the step stays 5 and nothing is serialized, and null Data also
      // skips it.
      if (((Workspace) Workspace).CommandStep != _startEditStep)
      {
        Data?.Serialize(this);
      }
    }

    public void SetArtboards(ArtboardsRoot artboards)
    {
      Root = artboards;
    }

    public override string ToString()
    {
      return Name;
    }

    public Brabedex.Scripts.Serialization.Symbols.SymbolData Serialize()
    {
      return new Brabedex.Scripts.Serialization.Symbols.SymbolData(this);
    }

    public Artboard CreateAndAddArtboard(Artboard addBefore)
    {
      var artboard = CreateArtboard();
      Root.AddChildBefore(artboard, addBefore);

      return artboard;
    }

    public Artboard CreateAndAddArtboard(int? index = null)
    {
      var artboard = CreateArtboard();
      Root.AddChildAt(artboard, index);

      return artboard;
    }

    public Artboard CreateArtboard()
    {
      using (new GameObjectActive(GameObject))
      {
        var artboard = Artboard.Instantiate(Workspace, _transform);
        artboard.Resize(Properties.ArtboardSize);
        // Only the root symbol's artboards are interactable. Their color also differs through
        // NewArtboardColor.
        artboard.Interactable = Name == null;
        artboard.Color = NewArtboardColor;
        return artboard;
      }
    }

    public void TakeBackArtboards()
    {
      // An already destroyed root or artboard is tolerated. A live artboard with no parent or no
      // parent symbol throws instead of being hidden.
      if (Root.IsDestroyed()) return;

      foreach (var artboard in Root)
      {
        if (artboard.IsDestroyed()) continue;
        if (artboard.Parent == null) throw new Exception($"Artboard {artboard} parent is null");
        if (artboard.ParentSymbol == null) throw new Exception($"Artboard {artboard} ParentSymbol is null");
        artboard.HideWithTransitions();
      }
      Root.SetEnabled(false);
    }

    public void Destroy()
    {
      // Artboards are hidden with their transitions first, then the root removes and destroys
      // them, and finally the symbol object is destroyed.
      TakeBackArtboards();
      Root.RemoveAndDestroy(null);
      GameObject.Destroy();
    }

    public Artboard GetArtboard(string name)
    {
      return Root.GetArtboard(name);
    }

    public Artboard GetArtboard(int index)
    {
      return Root[index];
    }

    public void StartEdit()
    {
      _startEditStep = ((Workspace) Workspace).CommandStep;
    }

    public void OnGeneratePreview()
    {
      HasPreview = true;
    }

    public void OnDeserialized()
    {
      RefreshHomeArtboard();
    }

    private void RefreshHomeArtboard()
    {
      if (IsRoot)
      {
        // Only the root symbol tracks a home artboard. It is re-picked when unset or when its
        // artboard has lost its parent symbol. The first artboard flagged IsHome wins, otherwise
        // the one at Data.DefaultArtboardIndex; with no artboards the home stays unchanged.
        if (HomeArtboard == null || HomeArtboard.ParentSymbol == null)
        {
          if (ArtboardsCount > 0)
          {
            HomeArtboard = Root.Artboards.FirstOrDefault(a => a.IsHome) ?? DefaultArtboard;
          }
        }
      }
    }

    private void OnArtboardsChanged(ArtboardsRoot obj)
    {
      RefreshHomeArtboard();
    }

    private Artboard _homeArtboard;
  }
}
