/*
 * Base for commands on one property's keyframes. Keyframes is looked up through the stored
 * bindings, item and property name on every access instead of being cached.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public abstract class KeyframeCommand : Command
	{
		protected readonly KeyframeData Data;

		protected KeyframeCommand(Workspace workspace, ItemBindings bindings, ItemBase bindedItem, string propertyName)
			: base(workspace)
		{
			Data = new KeyframeData(bindings, bindedItem, propertyName);
		}

		public PropertyKeyframesBase Keyframes => Data.Keyframes;
	}
}
