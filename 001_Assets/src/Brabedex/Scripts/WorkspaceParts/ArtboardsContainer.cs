/*
 * Lays out one pooled ArtboardViewContainer per artboard of a symbol's root and links each
 * artboard and its view container both ways. ShowArtboards fills the pool for the given symbol and
 * hides the leftovers. GetContainer follows the link back from an artboard, and
 * RefreshSizeAndPositions re-sizes every container the pool enumerates.
 */
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.UI;
using JetBrains.Annotations;
using Brabedex.Scripts.UI.ArtboardParts;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class ArtboardsContainer : RectTransformBehaviour
    {
        private OneTimePool<ArtboardViewContainer> _containers;

        [NotNull] public Assets.Brabedex.Scripts.UI.Workspace Workspace { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // Pool items come from the ResourcesSingleton prefab and are parented under this
            // RectTransform; OnHide runs for each container the pool hides.
            _containers = new OneTimePool<ArtboardViewContainer>(ResourcesSingleton<ArtboardViewContainer>.Instance,
                RectTransform, null, OnHide);
            Workspace = GetComponentInParent<Assets.Brabedex.Scripts.UI.Workspace>();
        }

        public IEnumerable<ArtboardViewContainer> Containers => _containers;

        private void OnHide(ArtboardViewContainer container)
        {
            // Clearing the link keeps a hidden container from still pointing at an artboard.
            container.Artboard = null;
        }

        public void ShowArtboards(Symbol symbol)
        {
            foreach (var artboard in symbol.Root)
            {
                var container = _containers.Get();
                container.Artboard = artboard;
                artboard.SetEnabled(true);
                // This back link is what GetContainer reads.
                artboard.Container().ViewContainer = container;
            }

            // Containers not handed out in this pass are hidden here, which runs OnHide on them.
            _containers.HideRedundantItems();
        }

        public void RefreshSizeAndPositions()
        {
            foreach (var container in _containers)
                container.RefreshSize();
        }

        public ArtboardViewContainer GetContainer(Artboard selectedArtboard)
        {
            return selectedArtboard.Container().ViewContainer;
        }
    }
}
