/*
 * Drives one template view: it loads a template's images and corners, shows a photo or video on a
 * prototype HomographyObject, and places that object and the background screen. SetTemplate or
 * SetEmpty set the state. RefreshCoords then passes the stored corners through FitCoordsProcessor,
 * an optional horizontal mirror within the template size and, for TopFit, TopWidthFitting, before
 * giving them to the prototype. The screen gets the unfitted corners, mirrored only. The Fitting
 * and Flip setters rerun RefreshCoords, and textures are destroyed when new media is shown or the
 * component is disabled.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Telriren.UnityTools.Behaviour.Interfaces;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Externals.Brabedex.Common;
using Externals.Brabedex.Common.Scripts;
using Brabedex.Scripts.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Brabedex.Scripts.Video
{
	public class TemplateContainer : RectTransformBehaviour, IOnApplicationFocus
	{
		/// <summary>
		/// Shift+Alt+E toggles the keyboard coordinates adjuster, checked only in the editor or in
		/// debug builds (see Update).
		/// </summary>
		private static readonly KeyCombination EditCoords = new KeyCombination(KeyCode.E, control: false, shift: true, alt: true, command: false);

		/// <summary>
		/// Holds the Homography of each registered HomographyObject; DoInitialize registers only
		/// the prototype.
		/// </summary>
		public readonly List<Homography> Homographies = new List<Homography>();

		private Image _madeWithBrabedex;
		private bool _flip;
		private TemplateCoords _coords;

		private BackgroundScreen _screen;
		private HomographyObject _prototype;
		private TopWidthFitting _topFitting;

		private TemplateFitting _fitting;

		public TemplateData Template { get; private set; }

		public Vector2 Size { get; private set; }

		public VideoPlayer Player { get; private set; }

		public TemplateImages TemplateImages { get; private set; }

		public TemplateFitting Fitting
		{
			get { return _fitting; }
			set
			{
				if (_fitting != value)
				{
					// TopFit adjustments are removed before the new mode is stored, because
					// RefreshCoords reapplies them only for TopFit.
					if (_fitting == TemplateFitting.TopFit)
					{
						_topFitting.Remove();
					}

					_fitting = value;
					// Fit processing runs for Fit and TopFit, and the screen stays visible for
					// NoFit and TopFit; switching to Fit turns processing on and hides the screen.
					_fitCoordsProcessor.Fit = _fitting != TemplateFitting.NoFit;
					ScreenVisible = _fitting != TemplateFitting.Fit;

					RefreshCoords();
				}
			}
		}

		public bool Flip
		{
			get { return _flip; }
			set
			{
				if (_flip != value)
				{
					_flip = value;

					// A negative x scale mirrors the images in place; RefreshCoords mirrors the
					// coordinates separately to match.
					var factor = value ? -1 : 1;
					TemplateImages.Background.transform.SetLocalScale(x: factor);
					TemplateImages.Foreground.transform.SetLocalScale(x: factor);

					if (TemplateImages.Shadow != null)
					{
						TemplateImages.Shadow.transform.SetLocalScale(x: factor);
					}

					RefreshCoords();

					// Deactivating and then reactivating the prototype's game object runs its
					// OnDisable and OnEnable callbacks again after the flip.
					_prototype.gameObject.SetActive(false);
					_prototype.gameObject.SetActive(true);
				}
			}
		}


		public bool ScreenVisible
		{
			get { return _screen.gameObject.activeSelf; }
			set { _screen.gameObject.SetActive(value); }
		}

		public string Color
		{
			get { return TemplateImages.Color; }
			set { TemplateImages.Color = value; }
		}

		public bool IsWatermarkVisible
		{
			get { return _madeWithBrabedex.gameObject.activeSelf; }
			set
			{
				// Initialize runs first, so _madeWithBrabedex is set even if this setter is used
				// before Awake.
				Initialize();
				_madeWithBrabedex.gameObject.SetActive(value);
			}
		}

		private RawImage Image
		{
			get { return (RawImage) _prototype.Image; }
		}

		public bool HasImage
		{
			get { return Image.texture != null; }
		}

		public Vector2 ImageSize
		{
			// Reads the current texture, so HasImage must be true first.
			get { return Image.texture.Size(); }
		}

		private FitCoordsProcessor _fitCoordsProcessor;

		protected override void Awake()
		{
			base.Awake();

			Initialize();
		}

		protected override void DoInitialize()
		{
			base.DoInitialize();

			_prototype = RegisterHomography("Prototype");

			_screen = this.GetComponent<BackgroundScreen>("Screen");

			_madeWithBrabedex = this.GetComponent<Image>("MadeWithBrabedex");

			TemplateImages = this.gameObject.ForceComponent<TemplateImages>();

			_fitCoordsProcessor = GetComponent<FitCoordsProcessor>();

			Player = GetComponent<VideoPlayer>();

			_coordsAdjuster = gameObject.ForceComponent<KeyboardCoordsAdjuster>();
			// The adjuster starts disabled; Update toggles it.
			_coordsAdjuster.enabled = false;

			_topFitting = GetComponent<TopWidthFitting>();
		}

		private HomographyObject RegisterHomography(string childName)
		{
			var prototype = this.GetComponent<HomographyObject>(childName);
			prototype.Initialize();

			Homographies.Add(prototype.Homography);

			return prototype;
		}

		public void ShowVideo(string videoPath, Vector2 size)
		{
			// Old textures are destroyed before the new render texture is made. Its size is
			// truncated to whole pixels, and the depth argument is 0, so it has no depth buffer.
			DestroyTextures();

			Player.targetTexture = new RenderTexture((int) size.x, (int) size.y, 0);
			Player.url = videoPath;

			Player.Play();

			// The image shows the player's own render texture, so the same texture is reached
			// through both references in DestroyTextures.
			Image.texture = Player.targetTexture;
		}

		public void ShowPhoto(string photoPath, bool mipmap = false)
		{
			DestroyTextures();

			var texture = TextureUtil.LoadTexture(photoPath, mipmap);
			Image.texture = texture;
		}

		private void DestroyTextures()
		{
			if (Player.targetTexture != null)
			{
				Destroy(Player.targetTexture);
			}

			if (Image.texture != null)
			{
				Destroy(Image.texture);
			}
		}

		public void SetEmpty(Vector2 size)
		{
			Initialize();

			// Clears the template and the coordinates, so a later RefreshCoords takes its null
			// branch.
			Template = null;

			TemplateImages.SetEmpty(size);

			_madeWithBrabedex.gameObject.SetActive(false);

			_coords = null;
			_prototype.SetCoords(null);
			_screen.SetData(null);

			Size = size;
		}

		public void SetData(TemplateData data, Vector2 size)
		{
			// A null Path means no template, and the given size builds an empty view. data itself
			// must not be null, and size is ignored when a template loads.
			if (data.Path != null)
			{
				SetTemplate(data);
				return;
			}

			SetEmpty(size);
		}

		public void SetTemplate(TemplateData data, string color = null)
		{
			// Template is stored before the images load, so if TemplateImages.SetData throws a
			// TemplateException, the property already holds the new data.
			Template = data;

			_coordsAdjuster?.SetData(data);

			TemplateImages.SetData(data, color);
			Size = TemplateImages.Size;

			// With CacheConfigs, the config cached in TemplateData is used; otherwise data.json is
			// read again.
			_coords = ExportVideoConstants.CacheConfigs ? data.Config : data.LoadConfigFromFile();

			RefreshCoords();
		}

		public void RefreshCoords()
		{
			Initialize();

			if (_coords == null)
			{
				_prototype.SetCoords(null);
				_screen.SetData(null);
				return;
			}

			// The prototype gets the fitted coordinates, mirrored within TemplateImages.Size when
			// flipped. The screen below gets the raw coordinates with the same mirror.
			var coords = _fitCoordsProcessor.ProcessCoords(_coords);

			if (Flip)
			{
				coords = TemplateCoords.Flip(coords, TemplateImages.Size);
			}

			if (Fitting == TemplateFitting.TopFit)
			{
				_topFitting.Apply();
			}

			SetHomographyCoords(coords);

			var screenCoords = Flip ? TemplateCoords.Flip(_coords, TemplateImages.Size) : _coords;
			_screen.SetData(screenCoords);
		}

		public void SetHomographyCoords(ITemplateCoords coords)
		{
			_prototype.SetCoords(coords);
		}

		public void RefreshHomography()
		{
			_prototype.Homography.Refresh();
		}

		/// <summary>
		/// Debug using controls
		/// </summary>
		private void Update()
		{
			if (Application.isEditor || ExportVideoConstants.IsDebug)
			{
				if (EditCoords.IsDown)
				{
					_coordsAdjuster.enabled = !_coordsAdjuster.enabled;
					print($"Coords adjuster enabled: {_coordsAdjuster.enabled}");
				}
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			Player.Stop();
			// Stopping the player, switching its source to VideoClip and destroying the textures
			// releases the media when the container is disabled.
			Player.source = VideoSource.VideoClip;
			DestroyTextures();
		}

		private KeyboardCoordsAdjuster _coordsAdjuster;

		public void OnApplicationFocus(bool hasFocus)
		{
			// Runs on both focus gain and focus loss; Homography.Refresh returns early while
			// disabled.
			if (_prototype?.Homography != null)
			{
				RefreshHomography();
			}
		}
	}
}
