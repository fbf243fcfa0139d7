/*
 * A help popup with two buttons that open the tutorials page and the feedback page in the browser.
 * Each button then closes the popup.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Brabedex.Scripts.UI.Popups
{
	public class HelpPopup : PopupBase
	{
		private Button _tutorialsButton;
		private ButtonParts _supportButton;

		protected override void Awake()
		{
			base.Awake();
			_tutorialsButton = this.GetComponentInChildren<Button>("TutorialsButton");
			_tutorialsButton.onClick.AddListener(() =>
			{
				ShowUrl(BrabedexConstants.TutorialsUrl);
			});
			// The support button's Button and Text are used only later, in Start.
			_supportButton = this.GetComponentInChildren<ButtonParts>("SupportButton");
		}

		protected override void Start()
		{
			base.Start();
			// Wired in Start, because Unity runs every Awake before any Start. Whatever
			// ButtonParts sets up in its own Awake is therefore ready here.
			_supportButton.Button.onClick.AddListener(() =>
			{
				ShowUrl(BrabedexConstants.FeedbackUrl);
			});
			_supportButton.Text.text = Messages.TopPanel.Support;
		}

		private void ShowUrl(string url)
		{
			Application.OpenURL(url);
			// Hides the popup once the page has been opened.
			IsVisible = false;
		}
	}
}
