/*
 * Builds the media, file and symbol managers when the object wakes, hooks the application's quit
 * request, and gives subclasses virtual steps for clearing, loading and preview serialization. As
 * its own serialization config it answers every property lookup with the subclass's initial value.
 */
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Threading;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Serialization;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts
{
    /// <summary>
    /// What the editor's and the Mirror app's workspaces share: the document's media, symbols and
    /// file loading. It serves as the serialization config of the preview, which reads the initial
    /// property values.
    /// </summary>
    public abstract class WorkspaceBase : BehaviourBase, ISerializationConfig
    {
        public MediaManager MediaManager { get; private set; }
        public BasicFileManager BasicFileManager { get; private set; }
        public SymbolsManager Symbols { get; private set; }

        public abstract Symbol Root { get; }
        public Transform SymbolsContainer => Symbols.SymbolsContainer;
        public ISerializationConfig SerializationConfig => this;
        public bool IsGetPropertyValue => true;

        protected override void Awake()
        {
            base.Awake();
            // JSON setup and the main-thread singleton run before the managers are built, each of
            // which is handed this workspace.
            BrabedexJsonUtil.Initialize();
            SelfCreatingSingleton<MainThread>.EnsureInitialized();
            MediaManager = new MediaManager(this);
            BasicFileManager = new BasicFileManager(this);
            Symbols = new SymbolsManager();
            // Unsubscribed in OnDestroy, so a destroyed workspace is not called when the
            // application quits.
            Application.wantsToQuit += OnApplicationWantsToQuit;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Application.wantsToQuit -= OnApplicationWantsToQuit;
        }

        public abstract IItemsProcessor CreateItemsProcessor();

        public abstract object GetInitialPropertyValue(ItemBase item, string property);

        public virtual void Clear()
        {
            MediaManager.Clear();
        }

        /// <summary>
        /// The base loads only data.Media and returns a task that is already complete.
        /// </summary>
        public virtual Task Load(WorkspaceData data)
        {
            MediaManager.Load(data.Media);
            return Task.CompletedTask;
        }

        public virtual void UnregisterArtboard(Artboard artboard)
        {
        }

        /// <summary>
        /// The cast throws when Serialize returns something other than ArtboardData.
        /// </summary>
        public virtual ArtboardData SerializeForPreview(Artboard artboard, ISerializationConfig config)
        {
            return (ArtboardData) artboard.Serialize(config);
        }

        /// <summary>
        /// Unity cancels the quit when a wantsToQuit handler returns false; the base calls
        /// MediaManager.OnQuit and always allows it.
        /// </summary>
        public virtual bool OnApplicationWantsToQuit()
        {
            MediaManager.OnQuit();
            return true;
        }

        public void OnSerialize(ISerializable item, ISerializedItemData data)
        {
        }

        /// <summary>
        /// Because IsGetPropertyValue is true, serializing with this config reads each property
        /// through here and so gets the subclass's initial value.
        /// </summary>
        public object GetPropertyValue(ItemBase item, string property)
        {
            return GetInitialPropertyValue(item, property);
        }
    }
}
