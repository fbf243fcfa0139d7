namespace Brabedex.Scripts.Containers
{
    /// <summary>
    /// A container that brings its item's view up to date when its artboard is refreshed, and puts
    /// its item back in its first state when the preview restarts.
    /// </summary>
    public interface IRefreshContainer
    {
        void Refresh();
        void ResetItem();
    }
}
