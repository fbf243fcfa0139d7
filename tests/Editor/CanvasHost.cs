using System.Linq;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using UnityEngine;

namespace Brabedex.Tests.Editor
{
    /// <summary>
    /// The editor's canvas as a user works it: the pointer comes over a screen point and presses what the
    /// event system finds there.
    /// </summary>
    public abstract class CanvasHost : EditorHost
    {
        // Two artboards with a rectangle each, the second one's moved right; a Click interaction from the
        // rectangle on the artboard named to the other, dragged from the actions control. The first
        // artboard is the home one.
        protected ArtboardTransition AddClickInteraction(bool fromSecond, out Rectangle moved)
        {
            var first = Workspace.SelectedArtboard;
            var rectangle = AddRectangle();
            ClickTopPanel("ArtboardButton");
            var second = Workspace.SelectedArtboard;
            moved = AddRectangle();
            Drag(At(moved), new Vector2(60, 0));
            var source = fromSecond ? moved : rectangle;
            Click(At(source));
            Click(At(Workspace.Actions.ActionsIcon));
            var toggle = At(Workspace.Actions.Get<ActionToggle>(t => t.isActiveAndEnabled && t.ActionId.Type == ActionType.Click));
            Drag(toggle, At(fromSecond ? first : second) - toggle);
            return (ArtboardTransition)((ToArtboardItemAction)source.Actions.Single()).GetTransition();
        }

        // A click at the open menu's entry.
        protected void ClickMenu(string entry)
        {
            Click(At(Workspace.ContextMenu.Get<ContextMenuItem>(i => i.isActiveAndEnabled && i.Data?.Name == entry)));
        }
    }
}
