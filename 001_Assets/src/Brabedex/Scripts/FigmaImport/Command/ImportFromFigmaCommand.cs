/*
 * Imports a parsed Figma file into the current symbol as one undoable command. The constructor
 * does all the setup: one image resource per supplied image and, if asked, an artboard resize to
 * the most common frame size. It also builds a flat list of importers by walking each frame's node
 * tree, parents before children. Execute runs the resize, registers the resources, runs the
 * importers in list order and removes an empty starting artboard; Undo reverses these steps in the
 * opposite order. Importers call back into the command for the scale factor, resources by node id,
 * mask-to-parent links and artboards by frame id.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.Media;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;
using Assets.Telriren.UnityTools.Data;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using System;
using System.Collections.Generic;
using Brabedex.Scripts.Serialization.Media;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using UnityEngine;

namespace Brabedex.Scripts.FigmaImport.Command
{
    public class ImportFromFigmaCommand : Commands.Command
    {
        /// <summary>
        /// Keyed by Figma node id; Add throws if two image entries share a node id.
        /// </summary>
        public readonly Dictionary<string, MediaResource> Resources = new Dictionary<string, MediaResource>();
        public readonly float ScaleFactor;

        private readonly FigmaFile _file;
        private readonly Dictionary<string, ArtboardImporter> _artboards = new Dictionary<string, ArtboardImporter>();
        private readonly List<FigmaImporterBase> _importers = new List<FigmaImporterBase>();
        /// <summary>
        /// Maps a parent item to its mask item; SetMask overwrites any earlier mask for the same
        /// parent.
        /// </summary>
        private readonly Dictionary<ItemBase, ItemBase> _masks = new Dictionary<ItemBase, ItemBase>();

        private ResizeArtboardsCommand _resizeArtboardsCommand;
        /// <summary>
        /// Set only when the workspace holds exactly one artboard and that artboard has no
        /// children; it is removed on execute and added back to the root on undo.
        /// </summary>
        private readonly Artboard _removedArtboard;

        public Symbol Symbol => Workspace.Current;
        public new Workspace Workspace => base.Workspace;

        public ImportFromFigmaCommand(Workspace workspace, FigmaFile file, Dictionary<Node, string> images, bool resizeArtboards, float scaleFactor) : base(workspace)
        {
            ScaleFactor = scaleFactor;
            _file = file;
            
            foreach (var pair in images)
            {
                MediaResourceData data = MediaResourceData.InternalResourceFromExistingFile(pair.Value, pair.Key.name);
                Resources.Add(pair.Key.id, new ImageResource(workspace.MediaManager, data));
            }

            if (resizeArtboards)
            {
                CreateResizeArtboardsCommand();
            }

            Artboard artboard = workspace.Current.GetArtboard(0);
            if (workspace.Current.ArtboardsCount == 1 && !artboard.HasChildren)
            {
                _removedArtboard = artboard;
            }
            
            AddImporters(_file);
        }

        public ItemBase GetMask(ItemBase parent)
        {
            return _masks.TryGetValue(parent);
        }

        public void SetMask(ItemBase mask, ItemBase parent)
        {
            _masks[parent] = mask;
        }

        private void CreateResizeArtboardsCommand()
        {
            // Picks the frame size that occurs most often; sizes 375x812, 375x812 and 1440x900
            // give 375x812. The children offset is kept as it is.
            var artboardGroup = _file.Frames.Select(f => f.size).GroupBy(s => s).MaxBy(g => g.Count());
            Symbol symbol = Workspace.Current;
            _resizeArtboardsCommand = new ResizeArtboardsCommand(Workspace, symbol, new SizeAndOffset(symbol.Properties.ArtboardSize, symbol.Properties.ArtboardChildrenOffset),
                new SizeAndOffset(artboardGroup.Value.Element.Key, symbol.Properties.ArtboardChildrenOffset), Vector2.zero);
            // The resize is told not to keep the selection; on the first execution this command
            // selects the imported artboards itself.
            _resizeArtboardsCommand.SetKeepSelection(false);
        }

        protected override void DoExecute()
        {
            // The resize runs before the importers; Undo reverses it only after every importer has
            // been undone.
            _resizeArtboardsCommand?.Execute();
            
            foreach (MediaResource resource in Resources.Values)
            {
                Workspace.MediaManager.AddResource(resource);
            }
            
            foreach (FigmaImporterBase importer in _importers)
            {
                importer.Execute();
            }
            
            // The empty starting artboard is removed only after the importers have added their
            // artboards.
            _removedArtboard?.RemoveFromParent();

            // AfterInitialImport and selecting the artboards happen only on the first execution;
            // redo just replays the importers.
            if (!WasUndone)
            {
                foreach (FigmaImporterBase importer in _importers)
                {
                    importer.AfterInitialImport();
                }
            }

            if (!WasUndone)
            {
                Workspace.Selection.SelectItems(_artboards.Select(i => i.Value.Item).ToList()); 
            }

            TryFitToScreen();
        }

        protected override void DoUndo()
        {
            foreach (FigmaImporterBase importer in _importers)
            {
                importer.Undo();
            }
            
            foreach (MediaResource resource in Resources.Values)
            {
                Workspace.MediaManager.RemoveResource(resource);
            }
            
            _resizeArtboardsCommand?.Undo();
            
            if (_removedArtboard != null)
            {
                Workspace.Current.Root.AddChild(_removedArtboard, false);
            }
            
            Workspace.ScrollableContainer.FitToScreen();
        }

        private void TryFitToScreen()
        {
            // Fits the view when no imported artboard is on screen or the starting artboard was
            // removed; with no imported artboards, All returns true, so the view is fitted as
            // well.
            if (_artboards.All(a => !Workspace.ScrollableContainer.IsOnScreen(a.Value.Item.RectTransform)) || _removedArtboard != null)
            {
                Workspace.ScrollableContainer.FitToScreen();
            }
        }

        private void AddImporters(FigmaFile file)
        {
            foreach (Node frame in file.Frames)
            {
                // Each frame is walked from its own root; a skipped frame returns null and is not
                // registered.
                var artboard = (ArtboardImporter)AddImporters(frame, frame, null);
                if (artboard != null)
                {
                    // Add throws if two frames share an id.
                    _artboards.Add(artboard.Node.id, artboard);
                }
            }
        }

        private FigmaImporterBase AddImporters(Node node, Node frame, FigmaImporterBase parent)
        {
            if (node.ShouldSkip)
            {
                return null;
            }
            // The importer is added before its children, so _importers lists parents first and
            // Execute creates each parent before its children.
            FigmaImporterBase importer = CreateImporter(node, frame, parent);
            _importers.Add(importer);

            if (node.ShouldProcessChildren)
            {
                foreach (Node child in node.EnumerateNotSkippedChildren())
                {
                    AddImporters(child, frame, importer);
                }
            }

            return importer;
        }

        /// <summary>
        /// Checks run in order: an artboard node is tested before rasterizing, and a node marked
        /// for rasterizing is imported as graphics whatever its type. Any type not listed throws.
        /// </summary>
        private FigmaImporterBase CreateImporter(Node node, Node frame, FigmaImporterBase parent)
        {
            if (node.IsArtboard)
            {
                return new ArtboardImporter(this, node);
            }
            if (node.ShouldRasterize)
            {
                return new GraphicsImporter(this, parent, node, frame);
            }
            if (node.type == FigmaTypes.Rectangle)
            {
                return new RectangleImporter(this, parent, node, frame);
            }
            if (node.type == FigmaTypes.Group)
            {
                return new GroupImporter(this, parent, node, frame);
            }
            if (node.type == FigmaTypes.Frame)
            {
                return new FrameImporter(this, parent, node, frame);
            }
            if (node.type == FigmaTypes.Text)
            {
                return new TextImporter(this, parent, node, frame);
            }
            
            throw new NotImplementedException("No importer for type " + node.type);
        }

        public ArtboardImporter GetArtboard(string id)
        {
            // Looks up an importer registered by AddImporters under its frame's Figma node id.
            return _artboards.TryGetValue(id);
        }
    }
}
