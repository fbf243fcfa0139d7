/*
 * The four answers a choice about replacing a symbol can give.
 */
namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public enum ReplaceSymbolAction
    {
        NoSymbol,
        Replace,
        Delete,
        Cancel
    }
}
