/*
 * Lets a list entry be told whether it is selected; the flag is write-only.
 */
namespace Brabedex.Scripts.Bindings.Properties
{
    public interface ISelectableListItem
    {
        bool IsSelected { set; }
    }
}
