/*
 * Runs the web player's startup. Awake finds and hides the error text under Canvas. Start then
 * reads the id query parameter, builds the prototype address from it and loads the mirror scene,
 * which downloads that file. Any failure unloads the mirror scene and shows a message. A
 * WebPlayerException shows its own text. Other exceptions are wrapped in a generic loading message
 * and rethrown.
 */
using System;
using System.Threading.Tasks;
using Brabedex.Scripts.PreviewApp;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Externals.Mokus.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.MirrorWeb
{
	using Mirror = Assets.Brabedex.Scripts.Texts.Messages.Mirror;
	public class WebPlayerRoot : BehaviourBase
	{
		/// <summary>
		/// Fills the address format when the page gives no id.
		/// </summary>
		const string DefaultUrl = "default";

		// Where the published prototypes are served; a test or a local run points it at this machine.
		public static string PrototypeUrlFormat = "https://prototype-player.example/prototypes/{0}.brabedex";

		Text _errorText;

		protected override void Awake()
		{
			base.Awake();
			_errorText = this.GetComponent<Text>("Canvas/ErrorText");
			_errorText.gameObject.SetActive(false);
			CanvasUtil.Initialize(this.GetComponent<Canvas>("Canvas"));
		}

		protected override async void Start()
		{
			base.Start();
			print("WebGl player start");
			try
			{
				await DoStart().LogExceptions();
			}
			catch (WebPlayerException ex)
			{
				ShowError(ex.Message);
			}
			catch (Exception ex)
			{
				// Rethrown after showing the message, so the failure still reaches the caller.
				ShowError(Mirror.Errors.ErrorWhileLoadingPrototypeX.FormatThis(ex.Message));
				throw;
			}
		}

		void ShowError(string message)
		{
			MirrorUtil.UnloadMirrorScene();
			_errorText.text = message;
			_errorText.gameObject.SetActive(true);
		}

		async Task DoStart()
		{
			Shader.EnableKeyword("UNITY_UI_CLIP_RECT");
			string url = WebPlayerUtil.getParameterByName("id");
			// The id must be checked before the default is applied and before formatting. It fills
			// the {0} slot, so a slash, backslash or colon could add path segments or a scheme.
			if (!url.IsEmpty() && url.ContainsAny('\\', '/', ':'))
			{
				throw new WebPlayerException(Mirror.Errors.IncorrectPrototypeId);
			}

			print("received url from js " + url);
			if (url.IsEmpty())
			{
				url = DefaultUrl;
			}

			// The id abc, for example, becomes a file named abc.brabedex in the format.
			url = PrototypeUrlFormat.FormatThis(url);
			await LoadFile(url);
		}

		public async Task LoadFile(string file)
		{
			// The app comes from the loaded scene, so the scene must finish loading before the
			// download can start.
			var app = await MirrorUtil.LoadMirrorScene(true);
			Debug.Log("applicationloaded downloading file: " + file);
			await app.LoadFromURL(file);
			print("File Loaded");
		}
	}
}
