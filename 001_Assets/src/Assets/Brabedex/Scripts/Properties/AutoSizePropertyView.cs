/*
 * Auto-size toggle that also switches auto-size off in any property change that includes Width or
 * Height.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Properties
{
	public class AutoSizePropertyView : BoolEditorView
	{
		public override void AddAdditionalProperties(CommandPropertyValue[] values, List<CommandPropertyValue> result)
		{
			base.AddAdditionalProperties(values, result);
			if (values.Contains(v => v.Name == Width || v.Name == Height)) {
				object oldValue = PropertiesView.GetValue(PropertyName);
				// The auto-size entry is added only when its current value is not already false.
				// The old value is recorded, so undoing the size change also restores auto-sizing.
				if (!Equals(oldValue, false)) {
					var autoSize = new CommandPropertyValue(PropertyName, oldValue, false);
					result.Add(autoSize);
				}
			}
		}

		private static readonly string Width = ItemProperty.Width.ToString();
		private static readonly string Height = ItemProperty.Height.ToString();
	}
}
