/*
 * Base for undoable commands. Execute runs the nested actions and then DoExecute; Undo runs DoUndo
 * and then the actions in reverse order. By default a command also records the selection and
 * selected artboard before and after its first execute. It restores the earlier state on undo and
 * the later state when executed again after an undo.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.Commands.BasicCommands;
using Mokus2D.Util.Resources;

namespace Brabedex.Scripts.Commands
{
	public abstract class Command : DisposableBase
    {
        /// <summary>
        /// A shared counter, so commands get increasing CommandIndex values in creation order.
        /// </summary>
        private static int Index;
        
        protected readonly global::Assets.Brabedex.Scripts.UI.Workspace Workspace;

		public readonly int CommandIndex = Index++;

		private readonly List<IBasicAction> _nestedActions = new List<IBasicAction>();

		private Symbol _activeSymbol;
		private List<ISelectable> _selectedItemsBefore;
		private List<ISelectable> _selectedItemsAfter;
		private Artboard _selectedArtboardBefore;
		private Artboard _selectedArtboardAfter;

		protected Command(global::Assets.Brabedex.Scripts.UI.Workspace workspace)
		{
			Workspace = workspace;
		}
		protected void AddAction(IBasicAction action)
		{
			_nestedActions.Add(action);
		}
		public void Execute()
		{
			// Captured only on the first execute; a redo keeps the original snapshot.
			if (KeepSelection && _selectedItemsBefore == null)
			{
				_selectedItemsBefore = Workspace.Selection.SelectedItems.ToList();
				_selectedArtboardBefore = Workspace.SelectedArtboard;
			}
			foreach (var action in _nestedActions)
			{
				action.Execute();
			}
			DoExecute();
			if (KeepSelection && _selectedItemsAfter == null)
			{
				// Selections whose item is no longer alive are dropped, so a deleted item is not
				// reselected on redo.
				_selectedItemsAfter = Workspace.Selection.SelectedItems.Where(s => s.Item.IsAlive).ToList();
				_selectedArtboardAfter = Workspace.SelectedArtboard;
			}
			// WasUndone is false on the first execute, so the selection the command produced stays
			// as it is.
			if (KeepSelection && WasUndone)
			{
				RestoreSelectionAfterExecute();
			}
		}
		protected virtual void RestoreSelectionAfterExecute()
		{
			Workspace.SelectArtboard(_selectedArtboardAfter, true);
			Workspace.Selection.SelectItems(_selectedItemsAfter);
		}
		public void Undo()
		{
			// DoUndo runs before the actions are reversed, mirroring Execute, where DoExecute runs
			// after them.
			DoUndo();
			foreach (var action in _nestedActions.ReverseForEach())
			{
				action.Undo();
			}
			if (KeepSelection)
			{
				Workspace.SelectArtboard(_selectedArtboardBefore, true);
				Workspace.Selection.SelectItems(_selectedItemsBefore);
			}
			WasUndone = true;
		}

		protected bool WasUndone { get; private set; }
        protected virtual bool KeepSelection => true;
        public virtual bool KeepArtboardPosition => false;
        public virtual bool ShouldReloadMirror => true;

        protected abstract void DoExecute();
		protected abstract void DoUndo();
    }
}
