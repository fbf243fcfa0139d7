/*
 * Text items use the common item menu unchanged, with no extra entries.
 */
using Assets.Brabedex.Scripts.UI.Controls.Menu;

namespace Brabedex.Scripts.UI.ContextMenu
{
	public class TextItemContextMenu : WorkspaceItemContextMenu
	{
	}
}
