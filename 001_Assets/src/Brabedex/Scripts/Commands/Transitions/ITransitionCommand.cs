namespace Brabedex.Scripts.Commands.Transitions
{
    /// <summary>
    /// A command that changes a transition
    /// </summary>
    public interface ITransitionCommand
    {
    }
}
