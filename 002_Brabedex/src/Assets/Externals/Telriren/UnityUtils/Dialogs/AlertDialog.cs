/*
 * Single-button message dialog. Show sets the text and displays it, the cancel button reads Close,
 * and the yes key only hides it.
 */
using Externals.Brabedex.Common.Scripts.Constants;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
  public class AlertDialog : TextDialog
  {
    public void Show(string text)
    {
      Initialize();
      Text = text;
      DoShow();
    }

    protected override void InitializeCancelButton()
    {
      base.InitializeCancelButton();
      CancelButton.Text.text = CommonMessages.Close;
    }
    
    protected override void OnYes()
    {
      Hide();
    }
  }
}
