/*
 * The answers a choice about conflicting symbols can give, NoConflicts among them.
 */
namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public enum ConflictingSymbolsAction
    {
        NoConflicts,
        Replace,
        Rename,
        Keep,
        Cancel
    }
}
