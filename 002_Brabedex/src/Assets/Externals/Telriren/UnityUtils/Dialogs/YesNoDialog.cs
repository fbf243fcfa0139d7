/*
 * Boolean result dialog: the yes button or yes key yields true, and cancel yields false.
 */
namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public class YesNoDialog : ResultDialog<bool>
    {
        protected override bool GetCancelResult()
        {
            return false;
        }

        protected override bool GetYesResult()
        {
            return true;
        }
    }
}
