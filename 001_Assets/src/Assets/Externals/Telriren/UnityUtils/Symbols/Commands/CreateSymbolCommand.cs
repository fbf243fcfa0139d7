/*
 * Turns the items returned by GetRootItems into a new symbol, or creates an empty symbol when
 * there are none. The constructor records the sketch-linked items, the combined bounds of the
 * items and one CreateSymbolArtboardData per source artboard. DoExecute registers the symbol,
 * optionally runs a rename command, moves the items in, rebinds transitions from old to new
 * artboards, and then either selects the created instances or enters the empty symbol. DoUndo
 * takes these steps back and re-adds any symbol that the registration displaced. Child commands
 * are created on the first execute and reused on redo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Brabedex.Scripts.Commands;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class CreateSymbolCommand : Command
    {
        private readonly string _name;
        private readonly List<CreateSymbolArtboardData> _artboardsData = new List<CreateSymbolArtboardData>();
        private readonly ReplaceSymbolData _replaceData;
        private readonly Rect _bounds;
        public readonly SymbolData SymbolData;
        /// <summary>
        /// Both maps are filled by MapArtboards during execute. The first maps each source artboard
        /// to its counterpart in the symbol, and the second maps back for undo.
        /// </summary>
        private readonly Dictionary<Artboard, Artboard> _oldToNewArtboard = new Dictionary<Artboard, Artboard>();
        private readonly Dictionary<Artboard, Artboard> _newToOldArtboard = new Dictionary<Artboard, Artboard>();
        /// <summary>
        /// The symbol that AddSymbol displaced, if any; it is re-added on undo.
        /// </summary>
        private SymbolData _replaced;
        /// <summary>
        /// Keyed by SketchId; Add throws if two items share an id.
        /// </summary>
        private readonly Dictionary<string, ItemBase> _sketchItems = new Dictionary<string, ItemBase>();

        private RenameSymbolCommand _replaceCommand;
        private Command _enterCommand;

        public CreateSymbolCommand(Workspace workspace, string name, ReplaceSymbolData replaceData) : base(workspace)
        {
            _name = name;
            _replaceData = replaceData;


            var rootItems = workspace.GetRootItems();
            foreach (var root in rootItems)
            {
                // Keeps every item the root yields that has a non-empty SketchId.
                foreach (var item in root)
                {
                    if (!item.SketchId.IsEmpty())
                    {
                        _sketchItems.Add(item.SketchId, item);
                    }
                }
            }

            // The bounds are computed before CreateGroups, because CreateGroups uses them to space
            // the groups.
            _bounds = rootItems.CalculateBounds();
            CreateGroups(rootItems);

            SymbolData = new SymbolData(_name, workspace);
        }

        private void CreateGroups(List<ItemBase> rootItems)
        {
            // One group per parent artboard, in order of first appearance.
            var itemsByArtboard = rootItems.GroupBy(i => i.ParentArtboard).ToList();
            for (int i = 0; i < itemsByArtboard.Count; i++)
            {
                var group = itemsByArtboard[i];
                // The groups are laid out in a row: group i goes at x = (bounds.xMax + offset) *
                // i. Example: xMax 300 and offset 50 put group i = 2 at x 700.
                var groupPosition = new Vector2((_bounds.xMax
                                                 + ResourcesSingleton<BrabedexConfig>.Instance
                                                     .CreateArtboardOffset) * i, 0);
                var data = new
                    CreateSymbolArtboardData(Workspace, group.Key, group.ToList(), groupPosition);
                _artboardsData.Add(data);
            }
        }

        protected override void DoExecute()
        {
            var symbol = SymbolData.GetSymbol();
            // Items leave the sketch cache before they are moved into the symbol; undo puts them
            // back with their ids.
            RemoveFromSketchCache();

            // The null check makes redo reuse the rename command built on the first execute, so
            // the old name it recorded stays the one it restores.
            if (_replaceData.Action != ReplaceSymbolAction.NoSymbol && _replaceCommand == null)
            {
                _replaceCommand = new RenameSymbolCommand(
                    Workspace,
                    SymbolData,
                    _name,
                    _replaceData.Symbol,
                    _replaceData.Action
                );
            }

            // Registering the symbol may displace an existing one, which is kept in _replaced for
            // undo.
            Workspace.Symbols.AddSymbol(SymbolData, out _replaced);

            _replaceCommand?.Execute();


            if (_artboardsData.IsEmpty())
            {
                //создаем пустой символ
                symbol.Properties.ArtboardSize =
                    WorkspaceConstants.DefaultSymbolSize;
                // An artboard is added only when the root has no children, so a symbol that
                // already has content gets no extra artboard.
                if (!symbol.Root.HasChildren)
                {
                    symbol.CreateAndAddArtboard();
                    symbol.DefaultArtboard.Color =
                        WorkspaceConstants.SymbolArtboardColor;
                }
            }
            else
            {
                // The symbol's artboard size equals the items' bounds, and each group is placed
                // relative to the bounds' left-top corner.
                symbol.Properties.ArtboardSize = _bounds.size;
                foreach (var artboardData in _artboardsData)
                {
                    artboardData.Execute(symbol, _bounds.LeftTop());
                }

                // Mapping runs after every group has executed. Transitions are then rebound with
                // that map, so links to any source artboard follow its new counterpart.
                MapArtboards();
                RebindTransitions(_oldToNewArtboard, false);

                SymbolData.UpdateSerialization();
            }

            SymbolData.UpdateSerialization();

            // An empty symbol is opened for editing; otherwise the created instances are selected.
            if (_artboardsData.IsEmpty())
            {
                if (_enterCommand == null)
                {
                    _enterCommand = new EnterSymbolCommand(Workspace, SymbolData);
                }

                _enterCommand.Execute();
            }
            else
            {
                var createdItems
                    = _artboardsData.Select(d => d.CreatedItem).Cast<ItemBase>().ToList();
                Workspace.Selection.SelectItems(createdItems);

                // With several groups, each created instance shows its own artboard, indexed by
                // group order.
                if (_artboardsData.Count > 1)
                {
                    for (int i = 0; i < _artboardsData.Count; i++)
                    {
                        _artboardsData[i].CreatedItem.SelectedArtboard = i;
                    }
                }
            }

            Workspace.RefreshPreview();
            Workspace.AnimationsPanel.CloseIfInvalid();
        }

        private void RemoveFromSketchCache()
        {
            foreach (var item in _sketchItems.Values)
            {
                item.ParentSymbol.SketchObjects.RemoveItem(item);
                item.SketchId = null;
            }
        }

        private void RebindTransitions(Dictionary<Artboard, Artboard> artboardsMaping, bool isUndo)
        {
            foreach (var artboardData in _artboardsData)
            {
                artboardData.RebindTransitions(artboardsMaping, isUndo);
            }
        }

        private void MapArtboards()
        {
            foreach (var artboardData in _artboardsData)
            {
                _oldToNewArtboard[artboardData.Artboard] = artboardData.NewArtboard;
                _newToOldArtboard[artboardData.NewArtboard] = artboardData.Artboard;
            }
        }

        protected override void DoUndo()
        {
            // The entered symbol is left first, before any group is undone or the symbol is
            // unregistered.
            _enterCommand?.Undo();

            foreach (var artboardData in _artboardsData)
            {
                // Each group is undone with the same left-top offset it used on execute.
                artboardData.Undo(_bounds.LeftTop());
            }

            RebindTransitions(_newToOldArtboard, true);

            // Removing the new symbol and re-adding the displaced one returns the registry to its
            // state before execute.
            Workspace.Symbols.RemoveSymbolIfExists(SymbolData);
            if (_replaced != null)
            {
                Workspace.Symbols.AddSymbol(_replaced, out _);
            }

            _replaceCommand?.Undo();

            // The sketch ids cleared on execute are restored, and the items rejoin their parent
            // symbol's sketch objects.
            AddToSketchCache();
            Workspace.RefreshPreview();
            Workspace.AnimationsPanel.CloseIfInvalid();
        }

        private void AddToSketchCache()
        {
            foreach (var item in _sketchItems)
            {
                item.Value.SketchId = item.Key;
                item.Value.ParentSymbol.SketchObjects.AddItem(item.Value);
            }
        }

        /// <summary>
        /// Disposes each group's data and any child commands this command created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            foreach (var itemData in _artboardsData)
            {
                itemData.Dispose();
            }

            _replaceCommand?.Dispose();
            _enterCommand?.Dispose();
        }
    }
}
