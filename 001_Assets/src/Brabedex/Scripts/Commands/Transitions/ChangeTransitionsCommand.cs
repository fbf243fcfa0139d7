/*
 * Undoable bulk change of property transitions. Execute applies the new value list and undo
 * applies the old list, each entry through the base class's find-or-create and copy.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;

namespace Brabedex.Scripts.Commands.Transitions
{
	public class ChangeTransitionsCommand : ChangeTransitionCommandBase
    {
		private readonly ArtboardTransition _transition;
		private readonly List<PropertyTransition> _oldValues;
		private readonly List<PropertyTransition> _newValues;

		public ChangeTransitionsCommand(global::Assets.Brabedex.Scripts.UI.Workspace workspace, ArtboardTransition transition, List<PropertyTransition> oldValues, List<PropertyTransition> newValues) : base(workspace, transition)
		{
			_transition = transition;
			_oldValues = oldValues;
			_newValues = newValues;
		}
		/// <summary>
		/// Sets the easing on every entry of the new value list, changing the objects this command
		/// holds; executing the command afterwards applies them.
		/// </summary>
		public void SetNewData(EasingData data)
		{
			foreach (var animationPropertyValue in _newValues)
			{
				animationPropertyValue.EasingData = data;
			}
		}

		protected override void DoExecute()
		{
			ApplyTransitions(_newValues);
		}

		/// <summary>
		/// Entries apply in list order, so if one item and property appear twice, the last entry's
		/// values are kept.
		/// </summary>
		private void ApplyTransitions(List<PropertyTransition> values)
		{
			foreach (var value in values)
			{
				ApplyTransition(value);
			}
		}
		protected override void DoUndo()
		{
			ApplyTransitions(_oldValues);
		}
	}
}
