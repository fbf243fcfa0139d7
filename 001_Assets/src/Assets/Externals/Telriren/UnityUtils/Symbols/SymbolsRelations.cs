/*
 * Keeps a map from each symbol to the symbols it places as items among its artboards. The map is
 * rebuilt in full from workspace data, or per symbol when one changes. It answers direct and
 * transitive parent queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Telriren.UnityUtils.Extensions;
using Mokus2D.Collections;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
  public class SymbolsRelations
  {
    private readonly SymbolsManager _manager;
    /// <summary>
    /// Lists are created on first request, so Refresh always has a list to clear and refill.
    /// </summary>
    private readonly FactoryDictionary<SymbolData, List<SymbolData>> _parentToChildren = new FactoryDictionary<SymbolData, List<SymbolData>>(s => new List<SymbolData>());

    public SymbolsRelations(SymbolsManager manager)
    {
      _manager = manager;
    }

    public void Refresh(WorkspaceData data)
    {
      _parentToChildren.Clear();
      foreach (var symbol in data.Symbols)
      {
        Refresh(symbol);
      }

      // The root is included, so queries can start from the document.
      Refresh(data.Root);
    }

    public void Refresh(SymbolData symbol)
    {
      List<SymbolData> children = _parentToChildren.GetOrCreate(symbol);
      children.Clear();
      foreach (var item in symbol.Artboards)
      {
        if (item is SymbolItemData data)
        {
          // Children are resolved by name through the manager at refresh time, so the root is
          // returned for an empty name.
          var child = _manager.FindByName(data.SymbolName);
          children.Add(child);
        }
      }
    }

    public bool IsDirectParentOf(SymbolData parent, SymbolData child)
    {
      var children = _parentToChildren.TryGetValue(parent);
      return children != null && children.Contains(child);
    }

    public bool IsParentOf(SymbolData parent, SymbolData child)
    {
      // A symbol counts as its own parent; otherwise the search goes depth-first over the
      // children. Example: root places A and A places B, so IsParentOf(root, B) visits A, then B
      // equals B, giving true.
      if (parent == child) return true;
      var children = _parentToChildren.TryGetValue(parent);
      bool result = false;
      if (children != null)
      {
        foreach (var c in children)
        {
          if (IsParentOf(c, child))
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    public void Remove(SymbolData symbol)
    {
      _parentToChildren.Remove(symbol);
    }
  }
}
