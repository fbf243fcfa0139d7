/*
 * A registry of the document's named symbols, kept in a list in insertion order and a name-sorted
 * lookup, with the root symbol stored apart. Add, remove, load and clear each dispatch
 * ChangedEvent. Each subscribed symbol's ChangeEvent is forwarded to SymbolsRelations so the
 * parent-to-child map is refreshed. Rename goes through this class so the name index follows the
 * new name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Brabedex.Scripts.WorkspaceParts;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;
using Assets.Brabedex.Scripts.Names;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
  public class SymbolsManager
  {
    public Transform SymbolsContainer { get; private set; }

    public readonly List<SymbolData> Symbols = new List<SymbolData>();
    public readonly SymbolsRelations Relations;
    /// <summary>
    /// The name index used by GetNextFreeName, Contains and FindByName. It must mirror Symbols.
    /// </summary>
    private readonly SortedList<string, SymbolData> _symbolNames = new SortedList<string, SymbolData>();

    public event Action ChangedEvent;
    private SymbolData _root;

    public SymbolsManager()
    {
      Relations = new SymbolsRelations(this);
    }

    private void CreateContainer()
    {
      if (SymbolsContainer == null)
      {
        SymbolsContainer = new GameObject("Symbols").transform;
      }
    }

    public string GetNextFreeName(string name)
    {
      return NameUtil.GetNextName(_symbolNames, name);
    }

    public void AddSymbol(SymbolData symbol, out SymbolData replaced)
    {
      CreateContainer();
      // A symbol with the same name is unsubscribed, taken out of the list and handed back through
      // replaced.
      replaced = this.Symbols.FirstOrDefault(s => s.Name == symbol.Name);
      if (replaced != null)
      {
        this.Symbols.Remove(replaced);
        replaced.ChangeEvent -= OnSymbolChange;
      }

      this.Symbols.Add(symbol);
      symbol.ChangeEvent += OnSymbolChange;
      // Indexer assignment overwrites an existing key rather than throwing.
      _symbolNames[symbol.Name] = symbol;
      ChangedEvent.Dispatch();
    }

    public void RemoveSymbolIfExists(SymbolData symbol)
    {
      if (this.Symbols.Contains(symbol))
      {
        RemoveSymbol(symbol);
      }
    }

    public void RemoveSymbol(SymbolData symbol)
    {
      if (!this.Symbols.Contains(symbol))
      {
        UnityEngine.Debug.Log("huj");
      }

      // Removal unsubscribes the symbol, drops its relations entry and its name key, then
      // notifies.
      this.Symbols.Remove(symbol);
      symbol.ChangeEvent -= OnSymbolChange;
      Relations.Remove(symbol);
      _symbolNames.Remove(symbol.Name);
      ChangedEvent.Dispatch();
    }

    public bool Contains(string symbolName)
    {
      return _symbolNames.ContainsKey(symbolName);
    }

    public SymbolData FindByName(string name)
    {
      // An empty name means the root, which is not in the name index.
      if (name.IsEmpty()) return _root;
      return _symbolNames.TryGetValue(name);
    }

    /// <summary>
    /// Replaces the whole registry: the list and index are rebuilt from data, relations are
    /// recomputed from scratch, then one ChangedEvent fires.
    /// </summary>
    public void Load(WorkspaceData data, WorkspaceBase workspace)
    {
      CreateContainer();
      this.Symbols.Clear();
      _symbolNames.Clear();
      this.Symbols.AddRange(data.Symbols);
      foreach (var symbol in data.Symbols)
      {
        symbol.ChangeEvent += OnSymbolChange;
        _symbolNames[symbol.Name] = symbol;
      }
      Relations.Refresh(data);
      ChangedEvent.Dispatch();
    }

    public void Clear()
    {
      this.Symbols.Clear();
      _symbolNames.Clear();
      ChangedEvent.Dispatch();
    }

    public void DestroyAll()
    {
      // Each symbol's cache is destroyed, then the container object, then Clear empties the
      // registries and notifies.
      foreach (var symbol in this.Symbols)
      {
        symbol.DestroyCache();
      }
      if (SymbolsContainer != null)
      {
        SymbolsContainer.gameObject.Destroy();
        SymbolsContainer = null;
      }
      Clear();
    }

    private void OnSymbolChange(SymbolData symbol)
    {
      Relations.Refresh(symbol);
    }

    /// <summary>
    /// The root gets a change subscription so its relations refresh, but it stays out of Symbols
    /// and the name index.
    /// </summary>
    public void RegisterRoot(SymbolData root)
    {
      CreateContainer();
      _root = root;
      root.ChangeEvent += OnSymbolChange;
    }

    public void Rename(SymbolData symbol, string newName)
    {
      // The old key is removed before the name changes, because the key comes from symbol.Name. An
      // entry already under newName is overwritten in the index.
      _symbolNames.Remove(symbol.Name);
      symbol.Name = newName;
      _symbolNames[newName] = symbol;
    }
  }
}
