namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public enum ItemType
    {
        None,
        Artboards,
        Artboard,
        Rectangle,
        Text,
        Symbol
    }
}
