/*
 * Scene root for the UI. Awake finds its containers, the workspace, dialogs, renderers, camera and
 * blocking overlay once. Other components then reach them through Root; the publish dialog, for
 * example, gets the workspace via GetComponentInParent<Root>. The children are looked up by name,
 * so renaming UI, Top, TopAnimations, TempObjectsContainer, DragArea or BlockingOverlay breaks
 * these lookups.
 */
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Symbols.Previews;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.UI.Layers;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Telriren.UnityUtils.Performance;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.UI.Layers
{
	/// <summary>
	/// Корневой объект интерфейса, содержит все компоненты UI
	/// </summary>
	public class Root : BehaviourBase
	{
		/// <summary>
		/// Контейнер для UI компонентов
		/// </summary>
		public RectTransform UI { get; private set; }

		/// <summary>
		/// Контейнер для UI компонентов верхней панели
		/// </summary>
		public RectTransform Top { get; private set; }

		/// <summary>
		/// Контейнер для UI компонентов верхней панели, которые нельзя сбрасывать
		/// </summary>
		public RectTransform TopAnimations { get; private set; }

		/// <summary>
		/// Обертка для рабочей области
		/// </summary>
		public Workspace Workspace { get; private set; }

		public RectTransform DragArea { get; private set; }
		public BrabedexCamera Camera { get; private set; }
		public RectTransform TempObjectsContainer { get; private set; }
		public ModalDialogs Dialogs { get; private set; }

		private GameObject _blockingOverlay;
		public SymbolPreviewRenderer SymbolRenderer { get; private set; }
		public ItemsRenderer ItemsRenderer { get; private set; }
		public Canvas Canvas { get; private set; }
		public CanvasScaler CanvasScaler { get; private set; }
		/// <summary>
		/// True while the overlay object is active; setting it turns the overlay on or off.
		/// </summary>
		public bool IsUIBlocked { get { return _blockingOverlay.activeSelf; } set { _blockingOverlay.SetActive(value); } }
		public BackgroundFPSSwitcher FpsSwitcher { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			// transform.Find looks only at direct children.
			UI = (RectTransform)transform.Find("UI");
			Top = (RectTransform)transform.Find("Top");
			TopAnimations = (RectTransform)transform.Find("TopAnimations");
			Workspace = GetComponentInChildren<Workspace>();
			DragArea = (RectTransform)transform.FindDeepChild("DragArea", true);
			FpsSwitcher = GetComponent<BackgroundFPSSwitcher>();
			TempObjectsContainer = (RectTransform)transform.Find("TempObjectsContainer");
			// The search includes inactive objects. The parent is then activated and the dialogs
			// shown, so they work even if that layer starts switched off in the scene.
			Dialogs = GetComponentInChildren<ModalDialogs>(true);
			Dialogs.transform.parent.gameObject.SetActive(true);
			Dialogs.IsVisible = true;
			// Found anywhere in the scene, not only under Root. ItemsRenderer must sit on the same
			// object.
			SymbolRenderer = FindObjectOfType<SymbolPreviewRenderer>();
			ItemsRenderer = SymbolRenderer.gameObject.GetComponent<ItemsRenderer>();
			_blockingOverlay =  transform.FindDeepChild("BlockingOverlay", true).gameObject;
			// The overlay starts off, so input isn't blocked at launch.
			IsUIBlocked = false;
			Camera = FindObjectOfType<BrabedexCamera>();
			Canvas = GetComponent<Canvas>();
			CanvasScaler = GetComponent<CanvasScaler>();
		}

		/// <summary>
		/// Just passes on the FPS switcher's pause flag.
		/// </summary>
		public bool IsPaused => FpsSwitcher.IsPaused;
		public bool IsUIVisible { get { return UI.gameObject.activeSelf; } set { UI.gameObject.SetActive(value); }  }


		/// <summary>
		/// Switching the object off and on again makes Unity call OnDisable and then OnEnable on
		/// its components, so whatever they set up there starts over.
		/// </summary>
		public void FixTopAnimations()
		{
			TopAnimations.gameObject.SetActive(false);
			TopAnimations.gameObject.SetActive(true);
		}
	}
}
