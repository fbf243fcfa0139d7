/*
 * Orders a file list by name, by last use or by last change.
 */
namespace Brabedex.Scripts.MirrorApp.FilesList.Sorting
{
    public enum SortingType
    {
        ByName,
        LastUsed,
        LastChanged
    }
}
