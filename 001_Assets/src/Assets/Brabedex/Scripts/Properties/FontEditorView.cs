/*
 * Font-name editor. A button shows the current font, and clicking it opens a search list that
 * Awake fills once with the OS's unique font names. Picking a font hides and clears the list,
 * writes the value and updates the button text. While the list is open, Update resizes its height
 * each frame.
 */
using Assets.Brabedex.Scripts.NewUIWidgetsAdditions.SearchList;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityUtils;
using UIWidgets;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Properties
{
	public class FontEditorView : EditorPropertyBase
	{
		private readonly ObservableList<string> _fonts = new ObservableList<string>(true);

		[SerializeField] private SearchListView _searchList;
		private ButtonParts _fontButton;

		protected override void Awake()
		{
			base.Awake();
			
			_fonts.AddRange(FontUtil.GetUniqueOSFonts());
			_searchList.IsVisible = false;
			_fontButton = GetComponentInChildren<ButtonParts>();

			_searchList.SelectItemEvent += OnSelectFont;
		}

		private void OnSelectFont(string value)
		{
			RefreshSearch();
			ChangeValue(value);
			RefreshButton();
		}

		private void RefreshSearch()
		{
			_searchList.IsVisible = false;
			_searchList.Clear();
		}

		protected override void Start()
		{
			base.Start();
			// The data source is set in Start, after Awake has filled the list.
			_searchList.DataSource = _fonts;
			_fontButton.Button.onClick.AddListener(SearchFont);
		}

		public override void OnHide()
		{
			// The open search list closes when the editor panel is hidden.
			base.OnHide();
			_searchList.IsVisible = false;
		}

		public void Update()
		{
			if (_searchList.IsVisible)
			{
				// The height is the absolute local y of screen point (0, 0), the bottom-left
				// corner. The list is resized only when its height differs from that by more than
				// 1.
				float height = _searchList.RectTransform.ScreenPointToLocal(new Vector2(0f, 0f), null).y.Abs();
				if (!_searchList.RectTransform.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot).y.FuzzyEquals(height, 1f))
				{
					_searchList.RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				}
			}
		}

		protected override void OnItemValueChanged()
		{
			// An incoming value also closes and clears any open search.
			RefreshButton();
			RefreshSearch();
		}

		private void RefreshButton()
		{
			// The cast needs Value to be a string or null.
			_fontButton.Text.text = (string) Value;
		}

		private void SearchFont()
		{
			_searchList.IsVisible = true;
			_searchList.Select();
		}
	}
}
