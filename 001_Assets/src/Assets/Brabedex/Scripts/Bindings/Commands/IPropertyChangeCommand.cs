/*
 * Declares an interface with no members, so implementing it adds no behavior.
 */
namespace Assets.Brabedex.Scripts.Bindings.Commands
{
    public interface IPropertyChangeCommand
    {
    }
}
