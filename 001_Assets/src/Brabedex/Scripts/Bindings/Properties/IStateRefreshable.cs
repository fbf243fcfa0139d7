/*
 * Lets an object be asked to refresh its displayed state.
 */
namespace Brabedex.Scripts.Bindings.Properties
{
    public interface IStateRefreshable
    {
        void RefreshState();
    }
}
