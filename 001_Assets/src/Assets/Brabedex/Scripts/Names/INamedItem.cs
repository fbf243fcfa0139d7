/*
 * Declares an item whose name can be read and changed.
 */
namespace Assets.Brabedex.Scripts.Names
{
    public interface INamedItem
    {
        string ItemName { get; set; }
    }
}
