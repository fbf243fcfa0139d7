/*
 * Holds one artboard view, loaded from the prefab at the given resources path. The Artboard setter
 * moves the artboard's RectTransform under this container at local origin with unit scale, and
 * listens to its property changes. It then sizes the container from the artboard's SizeAbs and
 * places it at the artboard's ArtboardPosition. Dimension property changes place the container
 * again. Awake finds the parent containers, the canvas group and the ArtboardDragger used for
 * drags.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.WorkspaceParts;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.UI.ArtboardParts
{
	[ResourcesPath(@"Prefabs/UI/Artboard/ArtboardContainer")]
	public class ArtboardViewContainer : RectTransformBehaviour
	{
		private Artboard _artboard;

		private ArtboardsContainer _container;

		private ScrollableContainer _scrollableContainer;
		private CanvasGroup _canvasGroup;

		public Vector2 Size
		{
			get { return RectTransform.rect.size; }
		}

		public ArtboardDragger Dragger { get; private set; }

		public Artboard Artboard
		{
			get { return _artboard; }
			set
			{
				// Also runs for the same artboard when its RectTransform has moved to another
				// parent, so assigning it again reattaches it here.
				if (_artboard != value || value != null && value.RectTransform.parent != RectTransform)
				{
					if (_artboard != null)
					{
						// The old artboard's listener is removed first, so its events no longer
						// reach this container.
						_artboard.PropertyChangeEvent -= OnPropertyChange;
					}
					_artboard = value;
					if (_artboard != null)
					{
						_artboard.RectTransform.SetParent(RectTransform, false);

						_artboard.RectTransform.localPosition = Vector3.zero;
						_artboard.RectTransform.localScale = Vector3.one;

						_artboard.PropertyChangeEvent += OnPropertyChange;
						RefreshSize();
						UpdatePosition();
					}
				}
			}
		}

		private void OnPropertyChange(ItemBase arg1, ItemPropertyData property)
		{
			if (ItemUtil.IsDimensionProperty(property))
			{
				UpdatePosition();
			}
		}

		public bool IsEditingBindings
		{
			set
			{
				_canvasGroup.ignoreParentGroups = value;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_container = GetComponentInParent<ArtboardsContainer>();
			_scrollableContainer = GetComponentInParent<ScrollableContainer>();
			_canvasGroup = GetComponent<CanvasGroup>();
			Dragger = GetComponent<ArtboardDragger>();
		}

		public void RefreshSize()
		{
			if (Artboard == null)
			{
				return;
			}
			RectTransform.SetSizeWithCurrentAnchors(Artboard.SizeAbs);
			// Only the selected artboard makes the scrollable container refresh its selection
			// view.
			if (_artboard == _scrollableContainer.SelectedArtboard)
			{
				_scrollableContainer.RefreshSelectedArtboard();
			}
		}

		public void MoveToTop()
		{
			// The last sibling draws on top of the other artboards.
			RectTransform.SetAsLastSibling();
		}

		public void OnResize(Vector2 size, Vector2 containerOffset)
		{
			RefreshSize();
			// Shifts the container after resizing: position (100,0) with offset (-20,5) becomes
			// (80,5).
			RectTransform.localPosition += (Vector3) containerOffset;
		}

		public void UpdatePosition()
		{
			RectTransform.localPosition = _artboard.ArtboardPosition;
		}
	}
}
