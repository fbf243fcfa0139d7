/*
 * Builds and shows the application's File menu. Start fills a flat list in display order, with
 * null entries between groups, and wires most items to the parent TopPanel or to workspace
 * dialogs. New From Template, Open Recent and Examples carry a FileItemData marked as a submenu
 * and get children. Template and example children are built once in Start, while recent files are
 * rebuilt on every Show. Initialize attaches a ContextMenuToggle to the given toggle, pointing it
 * at this menu.
 */
using System.Collections.Generic;
using System.IO;
using Brabedex.Scripts.UI.ContextMenu;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.UI.Menu;
using UnityEngine;
using UnityEngine.UI;
using FileMenuTexts = Assets.Brabedex.Scripts.Texts.Messages.FileMenu;

namespace Brabedex.Scripts.UI.FileMenu
{
	public class FileContextMenu : Assets.Brabedex.Scripts.UI.Controls.Menu.ContextMenu
	{
		/// <summary>
		/// Example names without extension; each becomes an entry whose label has the file
		/// extension added, while the handler gets the bare name.
		/// </summary>
		private static readonly string[] Examples =
			{"Basic", "Scroll", "Page", "SymbolEvents", "Parallax"};

		private Toggle _fileToggle;
		private TopPanel _topPanel;
		private readonly List<ContextMenuItemData> _data = new List<ContextMenuItemData>();
		private ContextMenuItemData _recent;
		private ContextMenuItemData _newFromTemplate;
		private ContextMenuItemData _examples;

		protected override void Awake()
		{
			base.Awake();
			// Found in Awake because Start uses it for most entries' actions.
			_topPanel = GetComponentInParent<TopPanel>();
		}

		protected override void Start()
		{
			base.Start();

			_data.Add(new ContextMenuItemData(FileMenuTexts.New, _topPanel.New));

			_newFromTemplate = new ContextMenuItemData(FileMenuTexts.NewFromTemplate, new FileItemData(true));
			_data.Add(_newFromTemplate);

			_data.Add(null);

			_data.Add(new ContextMenuItemData(FileMenuTexts.Open, _topPanel.Open));

			_recent = new ContextMenuItemData(FileMenuTexts.OpenRecent, new FileItemData(true));
			_data.Add(_recent);

			_examples = new ContextMenuItemData(FileMenuTexts.Examples, new FileItemData(true));
			AddExamples();
			_data.Add(_examples);

			_data.Add(null);

			_data.Add(new ContextMenuItemData(FileMenuTexts.Save, _topPanel.Save));
			_data.Add(new ContextMenuItemData(FileMenuTexts.SaveAs, _topPanel.SaveAs));

			_data.Add(null);

			_data.Add(new ContextMenuItemData(FileMenuTexts.ImportAssets, _topPanel.Import));
			// Entries behind DebugConstants flags are added here, so the list length depends on
			// those flags.
			AddPlatformImports();
			_data.Add(new ContextMenuItemData(FileMenuTexts.ImportFromFigma, _topPanel.Workspace.Dialogs.ImportFromFigma.Show));

			if (DebugConstants.IsAdobeXDImportEnabled)
				_data.Add(new ContextMenuItemData(FileMenuTexts.SyncWithAdobeXD, _topPanel.Workspace.Dialogs.ImportFromXD.Show));

			_data.Add(null);
			_data.Add(new ContextMenuItemData(FileMenuTexts.ShareOnline, ShareOnline));

			_data.Add(null);
			_data.Add(new ContextMenuItemData(FileMenuTexts.Tutorials, ShowTutorials));
			_data.Add(new ContextMenuItemData(FileMenuTexts.Feedback, ShowFeedback));

			_data.Add(null);
			_data.Add(new ContextMenuItemData(FileMenuTexts.UpdatesHistory, ShowUpdatesHistory));
			_data.Add(new ContextMenuItemData(FileMenuTexts.Settings, ShowSettings));

			_data.Add(null);
			_data.Add(new ContextMenuItemData(FileMenuTexts.Exit, Exit));

			// Template children are added after the entry is already in _data; this works because
			// the list holds the same object.
			AddTemplates();

			// Assigned once. Later changes to _recent's children reach the menu through the same
			// entry object.
			Data = _data;
		}

		private void ShowSettings()
		{
			_topPanel.Workspace.Dialogs.Settings.Show();
		}

		private void AddExamples()
		{
			foreach (string example in Examples)
			{
				// Path.ChangeExtension adds the extension and also the dot if the constant lacks
				// one, so the label differs from the name passed to the handler.
				string label = Path.ChangeExtension(example, BrabedexFileConstants.BrabedexFileExtension);
				// Each iteration has its own example variable, so each closure opens its own file.
				_examples.Children.Add(new ContextMenuItemData(label, () => OpenExampleFile(example)));
			}
		}

		private async void OpenExampleFile(string example)
		{
			_topPanel.Workspace.FileManager.OpenExample(example);
		}

		private void ShareOnline()
		{
			_topPanel.Workspace.Dialogs.PublishOnline.Show();
		}

		private void ShowUpdatesHistory()
		{
			_topPanel.Workspace.Dialogs.UpdateInstalled.ShowLast();
		}

		private void Exit()
		{
			Application.Quit();
		}

		private void ShowFeedback()
		{
			Application.OpenURL(BrabedexConstants.FeedbackUrl);
		}

		private void ShowTutorials()
		{
			Application.OpenURL(BrabedexConstants.TutorialsUrl);
		}

		private void AddTemplates()
		{
			// A null template becomes a null child, keeping the gaps of the template list.
			foreach (DocumentTemplate template in DocumentTemplate.Templates)
			{
				if (template != null)
				{
					ContextMenuItemData item = new ContextMenuItemData(template.Label, () => NewFromTemplate(template));
					_newFromTemplate.Children.Add(item);
				}
				else
				{
					_newFromTemplate.Children.Add(null);
				}
			}
		}

		private void NewFromTemplate(DocumentTemplate template)
		{
			// Only the template's dimensions are passed on.
			_topPanel.New(template.Dimensions);
		}

		public void Initialize(Toggle fileButton)
		{
			_fileToggle = fileButton;
			_fileToggle.gameObject.ForceComponent<ContextMenuToggle>().ContextMenu = this;
		}

		public override void Show()
		{
			// Rebuilt before base.Show so the recent list matches the files that exist when the
			// menu opens.
			RefreshRecent();
			base.Show();
			// Puts the root page back at its local origin after every show.
			RootPage.RectTransform.localPosition = Vector3.zero;
		}

		private void RefreshRecent()
		{
			_recent.Children.Clear();
			// Labels show only the file name, while the action keeps the full path.
			foreach (string file in BrabedexData.Instance.ExistingRecentFiles)
			{
				string fileName = Path.GetFileName(file);
				_recent.Children.Add(new ContextMenuItemData(fileName, () => OpenRecentFile(file)));
			}

			// With no recent files the entry still appears but cannot be clicked.
			_recent.IsInteractable = !_recent.Children.IsEmpty();
		}

		private void OpenRecentFile(string file)
		{
			_topPanel.Open(file);
		}

		public void AddPlatformImports()
		{
			// Appends to _data, so when called from Start the entry sits right after Import
			// Assets.
			if (DebugConstants.IsTestingSketchImport)
				_data.Add(new ContextMenuItemData(FileMenuTexts.SyncWithSketch, _topPanel.SyncWithSketch));
		}
	}

	/// <summary>
	/// Payload for entries that open a submenu; the shown code sets IsSubmenu to true for all three
	/// parent entries.
	/// </summary>
	public class FileItemData
	{
		public bool IsSubmenu;

		public FileItemData(bool isSubmenu)
		{
			IsSubmenu = isSubmenu;
		}
	}
}
