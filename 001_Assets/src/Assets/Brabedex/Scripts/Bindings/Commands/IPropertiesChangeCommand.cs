/*
 * Declares a command that receives new property values, alone or paired with a workspace item.
 */
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
    public interface IPropertiesChangeCommand
    {
        void SetNewValues(CommandPropertyValue[] values);
        void SetNewValues(ItemBase item, params CommandPropertyValue[] values);
    }
}
