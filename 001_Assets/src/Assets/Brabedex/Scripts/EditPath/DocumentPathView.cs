/*
 * Keeps the edit path from the document root down to the symbol being edited, and shows it as a
 * row of pooled DocumentPathPart views. Each change to the path ends in RefreshPath, which binds
 * one part per item, hides the leftovers, marks the last part and raises ChangeEvent. Clicking a
 * part runs a ChangePathPositionCommand on the workspace, unless the bindings panel shows a
 * notification instead. Load rebuilds the path from saved data, puts a root item first when
 * needed, and restores the saved artboard and scroll position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.Commands;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Brabedex.Scripts.Serialization.Path;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;

namespace Assets.Brabedex.Scripts.EditPath
{
    public class DocumentPathView : RectTransformBehaviour
    {
        private DocumentPathPart _pathPart;
        private OneTimePool<DocumentPathPart> _partsPool;
        /// <summary>
        /// This object's position in the Bindings panel's local space, recorded in Awake and turned
        /// back into a world position whenever the panel changes state, so the bar moves with the
        /// panel.
        /// </summary>
        private Vector2 _positionInBindings;
        private readonly List<PathItem> _path = new List<PathItem>();
        private UI.Workspace _workspace;
        /// <summary>
        /// The root plus one symbol. TryRunGoBackCommand subtracts it from the part count to reach
        /// the second-to-last part.
        /// </summary>
        private const int MinSymbolPathCount = 2;
        
        public event Action ChangeEvent;
        
        public int PathLength => _path.Count;
        private bool IsEmpty => _path.Count < MinSymbolPathCount;
        
        public string DocumentName { get; private set; }
        
        /// <summary>
        /// Only the first part can fall back to the document name, so only that part is refreshed.
        /// </summary>
        public void SetDocumentName(string documentName)
        {
            DocumentName = documentName;
            
            if (_partsPool != null && !_partsPool.IsEmpty)
            {
                _partsPool.First().RefreshName();
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the view's own list.
        /// </summary>
        public List<PathItem> GetPath()
        {
            return _path.ToList();
        }
        
        /// <summary>
        /// Keeps the root item at index 0; RemoveRange throws if the path is empty.
        /// </summary>
        public void ClearToDocument()
        {
            _path.RemoveRange(1, _path.Count - 1);
            RefreshPath();
        }

        public PathData Serialize()
        {
            return new PathData(_workspace, _path);
        }

        public PathItem AddToPath(SymbolItem data)
        {
            var pathItem = new PathItem(data);
            AddToPath(pathItem);
            return pathItem;
        }

        /// <summary>
        /// Before the new item is added, the current last item saves its scroll position and
        /// artboard if it is the symbol being edited, so going back can restore that view.
        /// </summary>
        private void AddToPath(PathItem pathItem)
        {
            IsVisible = true;
            _path.Last().TryRefreshSavedPosition(_workspace);
            _path.Add(pathItem);
            RefreshPath();
        }

        /// <summary>
        /// Cuts the path back to the root before adding. For example, root &gt; A &gt; B followed
        /// by Edit(C) gives root &gt; C.
        /// </summary>
        public void Edit(SymbolData data)
        {
            _path.RemoveRange(1, _path.Count - 1);
            AddToPath(data);
        }

        public void AddToPath(SymbolData data)
        {
            AddToPath(new PathItem(data));
        }

        public DocumentPathPart GetPathPart(int index)
        {
            return _partsPool[index];
        }

        protected override void Awake()
        {
            base.Awake();
            _pathPart = GetComponentInChildren<DocumentPathPart>();
            _partsPool = new OneTimePool<DocumentPathPart>(_pathPart, transform, Initialize);
            _workspace = this.GetComponentInSibling<UI.Workspace>();
            _workspace.Bindings.StateChangeEvent += OnBindingsStateChange;
            _positionInBindings = (Vector2) transform.TransformZeroPoint(_workspace.Bindings.transform);
            _pathPart.gameObject.SetActive(false);
            _path.Add(new PathItem());
        }

        public void SetRoot(SymbolData root)
        {
            _path.First().SetSymbol(root);
            RefreshPath();
        }
        
        /// <summary>
        /// Takes one pooled part per path item, in path order, then hides parts left over from a
        /// longer path and marks the final part as last.
        /// </summary>
        private void RefreshPath()
        {
            foreach (var pathItem in _path)
            {
                _partsPool.Get().Initialize(pathItem);
            }
            
            _partsPool.HideRedundantItems();
            _partsPool.Last().IsLastPart = true;
            
            ChangeEvent.Dispatch();
        }

        private void OnBindingsStateChange(UI.Layout.HideablePanel obj)
        {
            transform.position = _workspace.Bindings.transform.TransformPoint(_positionInBindings);
        }

        private void Initialize(DocumentPathPart part)
        {
            part.ClickEvent += OnPartClick;
        }

        /// <summary>
        /// A click flips the part's toggle. When no command runs, the toggle is set back so only
        /// the final part stays on.
        /// </summary>
        private void OnPartClick(DocumentPathPart item)
        {
            if (!RunGoToPathItemCommand(item))
            {
                item.IsLastPart = _partsPool.Last() == item;
            }
        }

        /// <summary>
        /// Returns false without changing the path when the bindings panel reports, and shows a
        /// notification, that navigation is blocked.
        /// </summary>
        private bool RunGoToPathItemCommand(DocumentPathPart item)
        {
            if (_workspace.Bindings.ShowNotificationIfInBindings())
            {
                return false;
            }

            var command = new ChangePathPositionCommand(_workspace, item.PathItem);
            _workspace.ExecuteCommand(command);
            return true;
        }

        /// <summary>
        /// Goes to the second-to-last part: with three parts, that is index 1. Nothing happens with
        /// fewer than two parts.
        /// </summary>
        public void TryRunGoBackCommand()
        {
            if (_partsPool.Count >= MinSymbolPathCount)
            {
                var item = _partsPool[_partsPool.Count - MinSymbolPathCount];
                RunGoToPathItemCommand(item);
            }
        }

        public void RemoveLast()
        {
            _path.RemoveLast();
            RefreshPath();
        }

        public PathItem GetLast()
        {
            return _path.Last();
        }

        /// <summary>
        /// If any deleted symbol is on the path, the path is cut to the root plus the last symbol.
        /// For example, root &gt; A &gt; B with A deleted becomes root &gt; B.
        /// </summary>
        public void OnDeleteSymbols(List<SymbolData> symbols)
        {
            var containsSymbols = symbols.Intersect(_path.Select(i => i.Symbol)).ToList();

            if (!containsSymbols.IsEmpty())
            {
                Edit(_path.Last().Symbol);
            }
        }

        public void SetPath(List<PathItem> path)
        {
            _path.Clear();
            _path.AddRange(path);
            RefreshPath();
        }

        /// <summary>
        /// A null argument leaves the current path unchanged. If the saved path is empty or does
        /// not start at a root symbol, the workspace root is put first. The last item's symbol is
        /// then edited, with its saved artboard, or the default artboard when that is not found,
        /// and its scroll position is applied.
        /// </summary>
        public void Load(PathData dataPath)
        {
            if (dataPath == null)
            {
                return;
            }
            
            var items = dataPath.Items.Select(i => i.Deserialize(_workspace)).ToList();
            _path.Clear();
            
            if (items.IsEmpty() || !items.First().Symbol.GetSymbol().IsRoot)
            {
                var root = new PathItem();
                root.SetSymbol(_workspace.Root.Data);
                _path.Add(root);
            }

            _path.AddRange(items);
            RefreshPath();

            var currentPathItem = _path.Last();
            
            _workspace.Edit(currentPathItem.Symbol);
            var symbol = currentPathItem.Symbol.GetSymbol();
            var artboard = symbol.GetArtboard(dataPath.SelectedArtboard) ?? symbol.DefaultArtboard;
            _workspace.SelectArtboard(artboard, true);
            currentPathItem.ScrollPosition?.Apply();
        }
    }
}
