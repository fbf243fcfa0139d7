/*
 * Uploads the current project to S3 and shows a copyable preview link. OnShareClick drives one
 * share: it locks the controls, and SaveFile writes the project to a temp file. When the toggle is
 * on, SaveFile first has TextRasterizer turn the texts into PNGs. OnShareClick then uploads that
 * file and deletes it. If no cancel or newer share happened meanwhile, it swaps the upload view
 * for the link view. _operationIndex is the shared counter that ties a finished upload to the
 * share that started it. SetInitialState runs on every show, and SetErrorState gives the controls
 * back after a failed share.
 */
using System;
using System.IO;
using Amazon;
using Amazon.S3;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.Utils;
using Brabedex.Scripts.Constants;
using Brabedex.Scripts.Extensions;
using Externals.Telriren.UnityUtils.Utils;
using Brabedex.Scripts.UI.Layers;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Toggle = UnityEngine.UI.Toggle;

namespace Brabedex.Scripts.MirrorWeb.Publish
{
	public class PublishOnlineDialog: DialogBase
	{
		/// <summary>
		/// The placeholders are the device id, then the artboard width and height as integers.
		/// </summary>
		public static string TargetURLFormat = "https://player.example/preview/?id={0}&width={1}&height={2}";
		const string BucketName = "prototype-bucket";
		/// <summary>
		/// The storage service the prototypes are uploaded to; a test points it at a local replacement.
		/// </summary>
		public static string StorageServiceURL = "https://s3.us-east-1.amazonaws.com";

		LoadingBar _loading;
		Root _root;
		Transform _prototypeUploaded;
		public InputField ShareUrlInputField { get; private set; }
		public Button ShareButton { get; private set; }
		Text _shareMessage;
		Text _errorMessage;
		Button _copyButton;
		Toggle _rasterizeTexts;
		/// <summary>
		/// Every share and every cancel increase this counter. A share shows its result only if the
		/// counter still holds the value it took at the start.
		/// </summary>
		int _operationIndex;
		Transform _uploadView;

		protected override void Awake()
		{
			base.Awake();
			_prototypeUploaded = transform.Find("PrototypeUploaded");
			_uploadView = transform.Find("UploadView");
			ShareUrlInputField = _prototypeUploaded.GetComponent<InputField>("ShareUrlInputField");
			// Read-only, so the link can be selected and copied but not edited.
			ShareUrlInputField.readOnly = true;
			_copyButton = _prototypeUploaded.GetComponent<Button>("CopyButton");
			_copyButton.onClick.AddListener(OnCopyClick);
			ShareButton = this.GetComponentInChildren<Button>("ShareButton");
			ShareButton.onClick.AddListener(OnShareClick);
			_shareMessage = _uploadView.GetComponent<Text>("ShareMessage");
			_errorMessage = _uploadView.GetComponent<Text>("ErrorMessage");
			_rasterizeTexts = _uploadView.GetComponent<Toggle>("RasterizeTextsToggle");
			// Set only once here, in Awake. SetInitialState leaves the value alone, so the user's
			// last choice survives between shows.
			_rasterizeTexts.isOn = true;
			_loading = _uploadView.GetComponent<LoadingBar>("LoadingBar");
			_loading.Initialize();
			_loading.IsVisible = false;

			_root = GetComponentInParent<Root>();
		}

		public void Show()
		{
			DoShow();
		}

		private async void OnShareClick()
		{
			try
			{
				_operationIndex++;
				// Example: the counter is 3, so this share takes 4. A cancel during the upload
				// makes it 5, so the check below fails and the link view stays hidden.
				var index = _operationIndex;
				_loading.IsVisible = true;
				_loading.IsInfinite = true;
				// The share button and the toggle are locked during the share. A second share
				// can't start this way, and SaveFile reads the same toggle value before and after
				// rasterizing.
				ShareButton.interactable = false;
				_errorMessage.gameObject.SetActive(false);
				_rasterizeTexts.interactable = false;

				var file = await SaveFile();

				var s3Client = new AmazonS3Client(AmazonAPIKeys.KeyID, AmazonAPIKeys.Secret, new AmazonS3Config { ServiceURL = StorageServiceURL, ForcePathStyle = true, AuthenticationRegion = RegionEndpoint.USEast1.SystemName });

				// The key is the prototypes folder plus this device's id, with the project file
				// extension. Every share from the same device therefore writes to the same key,
				// and the link stays the same.
				var objectKey = Path.ChangeExtension(Path.Combine(WebPlayerConstants.PrototypesFolder, SystemInfo.deviceUniqueIdentifier), BrabedexFileConstants.BrabedexFileExtension);
				objectKey = PathUtils.FixPathSeparators(objectKey);

				
				_shareMessage.gameObject.SetActive(true);
				_shareMessage.text = Messages.WebPlayer.UploadingPrototype;

				try
				{
					await s3Client.UploadFile(file, BucketName, true, objectKey);
				}
				finally
				{
					// The file is deleted whether or not the dialog was cancelled during the upload.
					File.Delete(file);
				}

				if (_operationIndex == index)
				{
					_prototypeUploaded.gameObject.SetActive(true);
					_uploadView.gameObject.SetActive(false);
					var artboardSize = _root.Workspace.Root.Properties.ArtboardSize;
					// Example: an artboard of 375.8 by 667 gives width 375 and height 667 in the
					// link, because the casts truncate.
					ShareUrlInputField.text = string.Format(TargetURLFormat, SystemInfo.deviceUniqueIdentifier, (int) artboardSize.X, (int) artboardSize.Y);
					// After success the cancel button only closes the dialog. SetInitialState puts
					// the Cancel text back on the next show.
					CancelButton.Text.text = Messages.Dialogs.Close;
				}
			}
			catch (System.Net.WebException)
			{
				// Network and HTTP failures only show the error state. Any other exception shows
				// it too and is then rethrown.
				SetErrorState();
			}
			catch (Amazon.Runtime.Internal.HttpErrorResponseException)
			{
				SetErrorState();

			}
			catch (Exception)
			{
				SetErrorState();
				throw;
			}
		}

		private async System.Threading.Tasks.Task<string> SaveFile()
		{
			// Each share gets a fresh temp path from the media manager.
			var file = _root.Workspace.MediaManager.CreateUniqueTempPath();

			if (_rasterizeTexts.isOn)
			{
				await RasterizeTexts();
			}

			// Rasterizing switched the bar to progress mode, so it goes back to indeterminate for
			// the save step.
			_loading.IsInfinite = true;
			_root.Workspace.FileManager.SaveToFile(file);
			// Debug switch: copies the rendered text images to the desktop before they are
			// deleted.
			if (DebugConstants.DebugTextRasterization)
			{
				var desktop = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "RasterizedImages");
				FileUtils.CopyDirectoryRecursively(TextsFolder, desktop, true);
			}

			// The PNGs sit under the resources path only while SaveToFile runs, and they are
			// removed once the project file exists. The toggle can't change in between, because
			// OnShareClick has locked it.
			if (_rasterizeTexts.isOn)
			{
				Directory.Delete(TextsFolder, true);
			}

			return file;
		}

		private async System.Threading.Tasks.Task RasterizeTexts()
		{
			
			_loading.IsInfinite = false;
			// The bar starts slightly above zero before the first progress event arrives.
			_loading.Progress = 0.01f;
			_shareMessage.text = Messages.WebPlayer.RasterizingTexts;
			var folder = TextsFolder;
			Directory.CreateDirectory(folder);


			var rasterizer = new TextRasterizer(_root.Workspace);
			// TextRasterizer reports a fraction from 0 to 1, and each report moves the bar.
			rasterizer.ProgressEvent += OnProgress;
			print("rasterizing texts to folder " + folder);
			await rasterizer.RasterizeTexts(folder);
		}

		/// <summary>
		/// The images go in a subfolder of the workspace resources, and SaveFile removes it after
		/// saving.
		/// </summary>
		private string TextsFolder => Path.Combine(_root.Workspace.MediaManager.ResourcesPath, "RasterizedTexts");

		private void OnProgress(float progress)
		{
			// Any progress report switches the bar to determinate mode.
			_loading.IsInfinite = false;
			_loading.Progress = progress;
		}

		protected override void OnCancel()
		{
			base.OnCancel();
			// This makes a running share stale, so its upload, if it finishes, won't switch the
			// view.
			_operationIndex++;
		}

		private void OnCopyClick()
		{
			GUIUtility.systemCopyBuffer = ShareUrlInputField.text;
		}

		protected override void DoShow()
		{
			base.DoShow();
			// Every show resets to the upload form, even after an earlier successful share.
			SetInitialState();
		}

		/// <summary>
		/// Brings back the upload form with the error text shown and re-enables the controls, so
		/// the user can try again.
		/// </summary>
		private void SetErrorState()
		{
			_errorMessage.gameObject.SetActive(true);
			_shareMessage.gameObject.SetActive(false);
			_uploadView.gameObject.SetActive(true);
			_prototypeUploaded.gameObject.SetActive(false);
			_loading.IsVisible = false;
			ShareButton.interactable = true;
			_rasterizeTexts.interactable = true;
		}

		private void SetInitialState()
		{
			CancelButton.Text.text = Messages.Cancel;
			_errorMessage.gameObject.SetActive(false);
			_shareMessage.gameObject.SetActive(true);
			_uploadView.gameObject.SetActive(true);
			_rasterizeTexts.interactable = true;
			_prototypeUploaded.gameObject.SetActive(false);
			_loading.IsVisible = false;
			ShareButton.interactable = true;
			_shareMessage.text = Messages.WebPlayer.ShareYourPrototype;
		}

		protected override void OnYes()
		{
		}
	}
}
