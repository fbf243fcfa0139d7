/*
 * An object that says whether the delete key may act while it holds the input focus.
 */
namespace Assets.Brabedex.Scripts.UI.Selection
{
    public interface IAllowDelete
    {
        bool IsDeleteAllowed { get; }
    }
}
