/*
 * Named event transition that belongs to no symbol, creates no view, and keeps track of the item
 * actions that use it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
	public class SymbolEvent : TransitionBase
	{
		public readonly string Name;

		public override Symbol Symbol {
			get { return null; }
		}

		public SymbolEvent(string name)
		{
			Name = name;
		}

		public List<ItemActionBase> GetValidUsedInActions()
		{
			// Returns a new list holding only the actions whose IsValid is true at call time.
			return _usedInActions.Where(a => a.IsValid).ToList();
		}

		public void AddUsedInAction(ItemActionBase action)
		{
			// Duplicates are kept and Remove drops only one occurrence, so each add needs a
			// matching remove.
			_usedInActions.Add(action);
		}

		public void RemoveUsedInAction(ItemActionBase action)
		{
			_usedInActions.Remove(action);
		}

		protected override TransitionViewBase DoCreateView(Workspace workspace)
		{
			return null;
		}

		private readonly List<ItemActionBase> _usedInActions = new List<ItemActionBase>();
	}
}
