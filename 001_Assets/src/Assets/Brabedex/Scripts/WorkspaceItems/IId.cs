/*
 * Gives an object a string identifier that can be read and written.
 */
namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public interface IId
    {
        string Id { get; set; }
    }
}
