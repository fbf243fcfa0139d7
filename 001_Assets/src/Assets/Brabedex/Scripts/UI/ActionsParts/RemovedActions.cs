/*
 * Groups item actions so they can be removed or put back together. Remove calls each action's
 * Remove and Restore calls each one's Add, both in the order the actions were added.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
	public class RemovedActions
	{
		public readonly List<ItemActionBase> Actions = new List<ItemActionBase>();

		public RemovedActions()
		{
		}

		public RemovedActions(IEnumerable<ItemActionBase> transitions)
		{
			Actions.AddRange(transitions);
		}

		public void Add(RemovedActions actions)
		{
			Actions.AddRange(actions.Actions);
		}

		public void AddRange(IEnumerable<ItemActionBase> transitions)
		{
			Actions.AddRange(transitions);
		}

		public void Add(ItemActionBase itemAction)
		{
			Actions.Add(itemAction);
		}

		public void Remove()
		{
			foreach (var action in Actions)
			{
				action.Remove();
			}
		}

		/// <summary>
		/// The entries stay in the list after Remove, so Restore re-adds the same actions and the
		/// pair can run again.
		/// </summary>
		public void Restore()
		{
			foreach (var action in Actions)
			{
				action.Add();
			}
		}
	}
}
