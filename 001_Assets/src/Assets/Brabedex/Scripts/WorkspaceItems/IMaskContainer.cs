/*
 * Lets a container switch masking of its children on or off.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public interface IMaskContainer
    {
        bool MaskChildren { get; set; }
    }
}
