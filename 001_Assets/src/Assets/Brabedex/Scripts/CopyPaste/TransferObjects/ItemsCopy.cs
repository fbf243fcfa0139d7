/*
 * Builds the clipboard payload for copied items. It holds their serialized forms, every symbol
 * they reach (directly or through other symbols) keyed by name, and the media of rectangles that
 * have a media file, each added once. On paste, GetConflictingSymbols compares the carried symbols
 * with the workspace by name and version.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using FullSerializer;
using JetBrains.Annotations;
using Brabedex.Scripts.Serialization.Media;

namespace Assets.Brabedex.Scripts.CopyPaste.TransferObjects
{
    /// <summary>
    /// Class that is copied to clipboard when CtrlC is pressed.
    /// </summary>
    [JsonTypeName("Items")]
    public class ItemsCopy
    {
        /// <summary>
        /// This set deduplicates media by file name only during construction, and fsIgnore keeps it
        /// out of the serialized clipboard data.
        /// </summary>
        [fsIgnore]
        private readonly HashSet<string> _addedMedia = new HashSet<string>();

        public readonly CopyMediaData Media;

        public List<ISerializedItemData> Items = new List<ISerializedItemData>();
        public Dictionary<string, SymbolData> Symbols = new Dictionary<string, SymbolData>();

        public ItemsCopy(MediaManager manager)
        {
            Media = new CopyMediaData(manager.ResourcesPath);
        }

        public ItemsCopy(MediaManager manager, [NotNull] IEnumerable<ItemBase> items) : this(manager)
        {
            // items is enumerated twice, here and for serialization below, so it must yield the
            // same items both times.
            foreach (ItemBase item in items)
            {
                AddSymbolsAndMedia(item);
            }

            Items.AddRange(items.Select(i => i.Serialize()));
        }

        public bool IsAnySymbolParentOf(Workspace workspace, SymbolData data)
        {
            return Symbols.Values.Any(s => workspace.Symbols.Relations.IsParentOf(s, data));
        }

        public List<ConflictingSymbol> GetConflictingSymbols(Workspace workspace, bool ignoreVersion)
        {
            var list = new List<ConflictingSymbol>();
            foreach (KeyValuePair<string, SymbolData> pair in Symbols)
            {
                SymbolData workspaceSymbol = workspace.Symbols.FindByName(pair.Key);
                if (workspaceSymbol != null)
                {
                    // With ignoreVersion, every symbol whose name matches is a conflict. Otherwise
                    // only a differing Version counts: workspace version 3 against copied version
                    // 3 is no conflict, but 3 against 4 is. Names absent from the workspace never
                    // conflict.
                    if (ignoreVersion || workspaceSymbol.Version != pair.Value.Version)
                    {
                        list.Add(new ConflictingSymbol(workspaceSymbol, pair.Value));
                    }
                }
            }

            return list;
        }

        private void AddSymbolsAndMedia(ItemBase item)
        {
            // Each enumerated child is tested for both cases, so a single child can add both a
            // symbol and media.
            foreach (ItemBase child in item)
            {
                if (child is SymbolItem symbolItem)
                {
                    TryAddSymbol(symbolItem.SymbolData);
                }

                if (child is Rectangle rectangle && rectangle.MediaFile != null)
                {
                    TryAddMedia(rectangle.Media.Resource);
                }
            }
        }

        private void TryAddMedia(MediaResource media)
        {
            // Two rectangles using the same ResourceFileName put that media into the payload only
            // once.
            if (_addedMedia.Contains(media.ResourceFileName) == false)
            {
                _addedMedia.Add(media.ResourceFileName);
                Media.Add(media.Serialize());
            }
        }

        private void TryAddSymbol(SymbolData symbol)
        {
            // Check that symbol is not added yet.
            if (!Symbols.ContainsKey(symbol.Name))
            {
                // The symbol is stored before recursing into its root. When the same name is
                // reached again, even from inside its own content, the ContainsKey check stops it
                // from being walked twice.
                Symbols.Add(symbol.Name, symbol);
                AddSymbolsAndMedia(symbol.GetSymbol().Root);
            }
        }
    }
}
