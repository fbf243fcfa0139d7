/*
 * Maps each distinct parent of the duplicated root items to the child the copies go before: the
 * sibling after that parent's bottom-most selected child, or null to append.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.CopyPaste
{
	public class DuplicateInsertData
	{
		private readonly Dictionary<ItemBase, ItemBase> _parentToAddBefore = new Dictionary<ItemBase, ItemBase>();

		public DuplicateInsertData(Workspace workspace, List<ItemBase> rootItems)
		{
			foreach (var item in rootItems)
			{
				var parent = item.Parent;
				// Each parent is resolved only once, however many of its children are duplicated.
				if (_parentToAddBefore.ContainsKey(parent))
					continue;
				var addAfter = GetTopSelected(parent);
				var addBefore = CopyPasteUtil.GetAddBefore(addAfter);
				if (addBefore == null)
					AddParent(parent);
				else
					Add(addBefore);
			}
		}

		private static ItemBase GetTopSelected(ItemBase parent)
		{
			// The selected child with the highest Index is the last selected one in child order.
			return parent.Node.Children.Where(n => n.IsSelected).MaxBy(n => n.Index).Value.Element.Item;

		}

		private void Add(ItemBase addBefore)
		{
			// The key is addBefore.Parent; since addBefore is a sibling of the selected child, it
			// is the same parent.
			_parentToAddBefore.Add(addBefore.Parent, addBefore);
		}

		private void AddParent(ItemBase parent)
		{
			_parentToAddBefore.Add(parent, null);
		}

		public InsertPosition GetInsertPosition(ItemBase parent)
		{
			// Throws for a parent that was not among the root items' parents.
			var addBefore = _parentToAddBefore[parent];
			return new InsertPosition(parent, addBefore);
		}
	}
}
