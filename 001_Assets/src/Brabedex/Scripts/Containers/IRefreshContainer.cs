namespace Brabedex.Scripts.Containers
{
    /// <summary>
    /// A container that brings its item's view up to date when its artboard is refreshed.
    /// </summary>
    public interface IRefreshContainer
    {
        void Refresh();
    }
}
