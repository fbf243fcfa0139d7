namespace Assets.Externals.Telriren.UnityUtils.Symbols.SymbolComponents.UI.UnityConstants
{
    // Marks a view that works as a toggle.
    public interface IToggle
    {
    }
}
