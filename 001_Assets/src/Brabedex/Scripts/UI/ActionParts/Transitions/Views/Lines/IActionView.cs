/*
 * Lets an action's line view get and set its selection state.
 */
namespace Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines
{
    public interface IActionView
    {
        bool IsSelected { get; set; }
    }
}
