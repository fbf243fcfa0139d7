/*
 * An action that can be executed and then reversed through Undo.
 */
namespace Brabedex.Scripts.Commands.BasicCommands
{
    public interface IBasicAction
    {
        void Execute();
        void Undo();
    }
}
