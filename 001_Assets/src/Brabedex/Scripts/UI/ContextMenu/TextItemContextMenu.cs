using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.WorkspaceItems.Text;

namespace Brabedex.Scripts.UI.ContextMenu
{
	public class TextItemContextMenu : WorkspaceItemContextMenu
	{
	}
}
