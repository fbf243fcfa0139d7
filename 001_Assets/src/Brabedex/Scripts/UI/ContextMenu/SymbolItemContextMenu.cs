/*
 * Item menu for symbol instances. It appends edit, break, convert-to-new-symbol and
 * duplicate-as-new-symbol entries after the inherited ones. Each entry forwards to the workspace
 * symbols controller, and all but break pass the current item cast to SymbolItem.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using static Assets.Brabedex.Scripts.Texts.Messages;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using ContextMenuTexts = Assets.Brabedex.Scripts.Texts.Messages.ContextMenu;

namespace Brabedex.Scripts.UI.ContextMenu
{
	public class SymbolItemContextMenu : WorkspaceItemContextMenu
	{
		/// <summary>
		/// The cast throws if the focused item is not a SymbolItem.
		/// </summary>
		protected SymbolItem SymbolItem => (SymbolItem) Item;

		protected override void Awake()
		{
			base.Awake();

			Add(new ContextMenuItemData(ContextMenuTexts.EditSymbol, EditSymbol));
			Add(new ContextMenuItemData(ContextMenuTexts.BreakSymbol, BreakSymbol));
			Add(new ContextMenuItemData(ContextMenuTexts.ConvertToNewSymbol, ConvertToNewSymbol));
			Add(new ContextMenuItemData(ContextMenuTexts.DuplicateAsNewSymbol, DuplicateAsNewSymbol));
		}

		private void BreakSymbol()
		{
			// No item is passed, so which symbols are broken is left to the controller.
			Workspace.SymbolsContoller.BreakSymbols();
		}

		private void DuplicateAsNewSymbol()
		{
			Workspace.SymbolsContoller.DuplicateItemAndSymbol(SymbolItem);
		}

		private void ConvertToNewSymbol()
		{
			Workspace.SymbolsContoller.DuplicateSymbol(SymbolItem);
		}

		private void EditSymbol()
		{
			Workspace.SymbolsContoller.RunEditSymbolItemCommand(SymbolItem);
		}
	}
}
