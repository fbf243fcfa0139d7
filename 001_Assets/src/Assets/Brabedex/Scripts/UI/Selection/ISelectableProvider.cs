/*
 * Lets an object hand out the ISelectable that stands for it.
 */
namespace Assets.Brabedex.Scripts.UI.Selection
{
    public interface ISelectableProvider
    {
        ISelectable Selectable { get; }
    }
}
