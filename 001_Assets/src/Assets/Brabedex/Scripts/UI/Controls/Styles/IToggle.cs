/*
 * Marks a list element that behaves as a toggle.
 */
namespace Assets.Brabedex.Scripts.UI.Controls.Styles
{
    public interface IToggle
    {
    }
}
