/*
 * The three answers to saving changes: save, don't save or cancel.
 */
namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public enum SaveChangesResult
    {
        Save,
        DontSave,
        Cancel
    }
}
