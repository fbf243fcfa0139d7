/*
 * Keeps the live artboard together with the name and index that stand for it when saved;
 * SetArtboard writes all three at once so they stay in step. Equality compares the name and the
 * live artboard, and the hash uses only the name.
 */
using System;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;

namespace Brabedex.Scripts.Serialization.Items
{
    /// <summary>
    /// The artboard that a symbol item shows. It is saved by name and index; Restore finds the
    /// artboard again in the item's symbol.
    /// </summary>
    [Serializable]
    [JsonTypeName("ArtboardReference")]
    public struct ArtboardReference
    {
        public string ArtboardName;
        public int Index;

        private Artboard _artboard;

        public ArtboardReference(Artboard artboard) : this()
        {
            SetArtboard(artboard);
        }

        public Artboard Artboard => _artboard;

        /// <summary>
        /// False when there is no artboard, or when the artboard itself reports it is no longer
        /// alive.
        /// </summary>
        public bool IsAlive => _artboard != null && _artboard.IsAlive;

        public void SetArtboard(Artboard artboard)
        {
            _artboard = artboard;
            ArtboardName = artboard?.ItemName;
            // With no artboard the name is null and the index is -1.
            Index = artboard != null ? artboard.Index : -1;
        }

        public ArtboardReference Restore(SymbolItem item)
        {
            // Without an item or a saved name nothing changes; a reference saved with no artboard
            // has a null name and stays empty.
            if (item != null && ArtboardName != null)
            {
                SetArtboard(item.SymbolData.GetSymbol().GetArtboard(ArtboardName));
            }
            // Returns a copy of the struct after SetArtboard has updated it.
            return this;
        }

        public static bool operator ==(ArtboardReference a, ArtboardReference b)
        {
            // A restored reference and an unrestored one with the same name are unequal, because
            // their live artboards differ.
            return a.ArtboardName == b.ArtboardName && a._artboard == b._artboard;
        }

        public static bool operator !=(ArtboardReference a, ArtboardReference b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is ArtboardReference other && this == other;
        }

        public override int GetHashCode()
        {
            // Only the name is hashed; equal references always share a name, so they hash alike.
            return ArtboardName?.GetHashCode() ?? 0;
        }
    }
}
