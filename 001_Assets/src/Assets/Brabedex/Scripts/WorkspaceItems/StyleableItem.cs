namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    /// <summary>
    /// An item with a style of its own. MaskVisible is no item property any more: files of
    /// earlier versions still hold it, and restoring them skips it (ItemConstants.IgnoredProperties).
    /// </summary>
    public abstract class StyleableItem : Item
    {
        public bool MaskVisible { get; set; }
    }
}
