/*
 * Base for processors bound to one workspace item; TryProcessMask reads a parent processor's Item
 * to find the recorded mask.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.SyncImport.Processors
{
    public abstract class SyncItemProcessorBase : SyncProcessorBase
    {
        public abstract ItemBase Item { get; }

        protected SyncItemProcessorBase(SyncCommandBase command) : base(command)
        {
        }
    }
}
