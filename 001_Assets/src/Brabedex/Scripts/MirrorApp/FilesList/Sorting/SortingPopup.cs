/*
 * Sorting menu popup; all its behaviour comes from PopupBase.
 */
namespace Brabedex.Scripts.MirrorApp.FilesList.Sorting
{
    using Brabedex.Scripts.UI.Popups;

    public class SortingPopup : PopupBase
    {
    }
}
