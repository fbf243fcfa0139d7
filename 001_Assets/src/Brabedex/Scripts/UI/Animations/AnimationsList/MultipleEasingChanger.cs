/*
 * Applies one easing to every selected property transition and groups a run of changes into one
 * command. The first call of a run saves the old data and runs a change command. Every call then
 * updates the command's new easing and writes that easing into the selected properties.
 * EndChangingEasing closes the run, so the next change starts a new command.
 */
using Brabedex.Scripts.Commands.Transitions;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using Assets.Brabedex.Scripts.WorkspaceItems;


namespace Brabedex.Scripts.UI.Animations.AnimationsList
{
	public class MultipleEasingChanger : MultiplePropertiesChangerBase
	{
		/// <summary>
		/// Command of the current run; it is null between runs.
		/// </summary>
		private ChangeTransitionsCommand _command;

		public MultipleEasingChanger(AnimationsPanel animationsPanel) : base(animationsPanel)
		{}

		public void EndChangingEasing()
		{
			_command = null;
		}

		public void ChangeEasing(AnimationPropertyListData data, EasingData easingData)
		{
			if (_command == null)
			{
				SaveOldData(data);
				_command = RunChangeCommand();
				//data may be deleted, so we should find updated data object
				data = AnimationsPanel.Data.Find(i => data.SourceItem == i.SourceItem && data.PropertyName == i.PropertyName);
				// Saves old data again with the row object found after the command ran.
				SaveOldData(data);
			}
			// The latest easing replaces the command's new data. It is then written into each
			// selected transition, and each one dispatches a change.
			_command.SetNewData(easingData);
			foreach (var prop in SelectedData)
			{
				prop.ProtpertyTransition.EasingData = easingData;
				prop.DispatchChange();
			}
		}
	}
}
