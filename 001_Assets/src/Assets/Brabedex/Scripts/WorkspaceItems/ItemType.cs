/*
 * The kinds of workspace item that an item's ItemType property reports.
 */
namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public enum ItemType
    {
        None,
        Artboard,
        Rectangle,
        Text,
        Symbol
    }
}
