/*
 * An object that stops the focus from passing to the items under it and names the selectable
 * that stands for it instead.
 */
namespace Assets.Brabedex.Scripts.UI.Selection
{
    public interface IBlockSelection
    {
        ISelectable Selectable { get; }
    }
}
