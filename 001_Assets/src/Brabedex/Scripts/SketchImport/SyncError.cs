/*
 * Lists import sync errors; its only member is pinned to zero.
 */
namespace Brabedex.Scripts.SketchImport
{
    public enum SyncError
    {
        MaskWithNoHasEnabledFill = 0
    }
}
