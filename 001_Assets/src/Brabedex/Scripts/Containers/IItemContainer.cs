/*
 * Reports whether selection is enabled, and can destroy the container.
 */
namespace Brabedex.Scripts.Containers
{
    public interface IItemContainer
    {
        bool IsSelectionEnabled { get; }
        void DestroyContainer();
    }
}
