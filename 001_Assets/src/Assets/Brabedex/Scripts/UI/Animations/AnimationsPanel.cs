/*
 * Runs the animation editor panel for the transition selected in the workspace. Selection and
 * command events from the Workspace lead into ShowTransition or RefreshTransition, which rebuild
 * the shared Data row list and pass it to the name view and the timeline view, and those two views
 * mirror each other's scrolling. Edits to a single property patch one row through the transition's
 * ChangeEvent. The easing popup closes when the property list scrolls away from where the popup
 * opened.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using Assets.Brabedex.Scripts.UI.Animations.Properties;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Layout;
using Assets.Brabedex.Scripts.UI.Popups;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.UI.Animations.AnimationsList;
using UnityEngine;
using UnityEngine.UI;

using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityUtils.UnityExtensions;
namespace Assets.Brabedex.Scripts.UI.Animations
{
	public class AnimationsPanel : HideablePanel
	{
		public Workspace Workspace { get; private set; }
		
		private AnimationPropertiesView _properties;
		private AnimationTransitionsView _transitions;
		private TransitionProperties _transitionProperties;
		private PopupsView _popups;
		
		private ArtboardTransition _currentTransition;

		public ArtboardTransition CurrentTransition
		{
			get
			{
				return _currentTransition;
			}
		}

		private TimeScale _scale;
		private Text _helpText;
		public List<AnimationPropertyListData> Data { get; private set; }

		public MultiplePropertiesDragger PropertiesDragger { get; private set; }
		
		public MultipleEasingChanger EasingChanger { get; private set; }
		
		public MultiplePropertiesSizer PropertiesSizer { get; private set; }

		private bool _isStarted;

		/// <summary>
		/// Until Start has set _isStarted, assignments of false are ignored and only true goes
		/// through; after that, every value is applied.
		/// </summary>
		public override bool IsVisible
		{
			get
			{
				return base.IsVisible;
			}
			set
			{
				if (_isStarted || value)
				{
					base.IsVisible = value;
				}
			}
		}

		private Button _closeButton;
		private Vector2 _showEasingScrollValue;

		protected override void Awake()
		{
			base.Awake();
			Workspace = this.GetComponentInSibling<Workspace>();
			_properties = GetComponentInChildren<AnimationPropertiesView>();
			_transitions = GetComponentInChildren<AnimationTransitionsView>();
			_transitionProperties = GetComponentInChildren<TransitionProperties>();
			_properties.ScrollEvent += _transitions.SetScrollValue;
			_transitions.ScrollEvent += _properties.SetScrollValue; 
			_scale = GetComponentInChildren<TimeScale>();
			_popups = this.GetComponentInSibling<PopupsView>();
			Workspace.Selection.SelectedTransitionChangeEvent += OnSelectedTransitionChange;
			_helpText = this.GetComponentInChildren<Text>("HelpText");
			_helpText.text = Messages.Animations.SelectTransitionArrow;
			
			PropertiesDragger = new MultiplePropertiesDragger(this);
			EasingChanger = new MultipleEasingChanger(this);
			PropertiesSizer = new MultiplePropertiesSizer(this);
			
			_closeButton = this.GetComponentInChildren<Button>("CloseButton");
			_closeButton.onClick.AddListener(OnCloseClick);
			Workspace.Selection.SelectionChangeEvent += OnSelectionChange;
		}

		private void OnSelectionChange()
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			var item = Workspace.Selection.SelectedItems.FirstOrDefault()?.Item;
			if (item != null)
			{
				// Rows are matched by source or target item. The last match is scrolled to first
				// and the first match second, so the final scroll call targets the earliest
				// matching row.
				int index = Data.FindIndex(d => d.SourceItem == item || d.TargetItem == item);
				if (index >= 0)
				{
					int lastIndex = Data.FindLastIndex(d => d.SourceItem == item || d.TargetItem == item);
					_properties.ListView.ScrollTo(lastIndex);
					_properties.ListView.ScrollTo(index);
				}
			}
		}

		private void OnCloseClick()
		{
			Workspace.Selection.DeselectTransition();
		}
		
		/// <summary>
		/// Only ArtboardTransitionView selections are shown; null or any other selectable
		/// transition clears and hides the panel.
		/// </summary>
		private void OnSelectedTransitionChange(ISelectableTransition transition)
		{
			ArtboardTransitionView artboardTransitionView = transition as ArtboardTransitionView;
			if (artboardTransitionView != null)
			{
				ShowTransition(artboardTransitionView.ArtboardTransition);
			}
			else
			{
				ClearAndHide();
			}
		}

		protected override void Start()
		{
			base.Start();
			Workspace.ArtboardsChangeEvent += OnArtboardsChange;
			Workspace.CommandsChangeEvent += TryRefreshTransition;
			_properties.ScrollRect.onValueChanged.AddListener(OnPropertiesScroll);
			// _isStarted is set before the hide so that the IsVisible setter applies it, which
			// means the panel starts hidden.
			_isStarted = true;
			IsVisible = false;
		}

		/// <summary>
		/// Runs after every workspace command: a transition that is no longer valid is deselected
		/// instead of rebuilt.
		/// </summary>
		private void TryRefreshTransition(Command command)
		{
			if (CurrentTransition == null)
			{
				return;
			}
			if (CurrentTransition.IsValid)
			{
				RefreshTransition();
			}
			else
			{
				Workspace.Selection.DeselectTransition();
			}
		}

		private void OnArtboardsChange(ItemBase item)
		{
			if (_currentTransition == null)
			{
				return;
			}
			// Source is compared through its ParentArtboard but Target is compared directly, so
			// Target is itself the artboard; changes on unrelated artboards are ignored.
			if (CurrentTransition.Source.ParentArtboard == item.ParentArtboard
			    || CurrentTransition.Target == item.ParentArtboard)
			{
				ShowCurrentTransition();
			}
		}

		public void ClearAndHide()
		{
			Clear();
			IsVisible = false;
		}
		
		public void Clear()
		{
			ShowTransition(null);
		}

		private void ShowTransition(ArtboardTransition transition)
		{
			if (transition != null)
			{
				IsVisible = true;
			}
			_helpText.gameObject.SetActive(transition == null);
			// Passing the transition that is already shown skips the rebuild and the scroll resets
			// entirely.
			if (_currentTransition != transition)
			{
				if (_currentTransition != null)
				{
					_currentTransition.ChangeEvent -= OnTransitionChange;
				}
				_scale.ScrollRect.horizontalNormalizedPosition = 0;
				if (gameObject.activeInHierarchy)
				{
					// The time scale is reset to 0 now and again through CallLater; the deferred
					// reset is queued only while the panel is active in the hierarchy.
					CallLater(RefreshScrollPosition);
				}
				_transitions.ResetPosition();
				_currentTransition = transition;
				if (_currentTransition != null)
				{
					_currentTransition.ChangeEvent += OnTransitionChange;
				}
				ShowCurrentTransition();
				_properties.SetScrollValue(Vector2.one);
				_transitions.SetScrollValue(Vector2.one);
			}
		}

		private void RefreshScrollPosition()
		{
			_scale.ScrollRect.horizontalNormalizedPosition = 0;
		}

		private void OnTransitionChange(ArtboardTransition obj, PropertyTransition property)
		{
			// A null property means the whole transition changed, so every row is rebuilt;
			// otherwise only the matching row is refreshed.
			if (property == null)
			{
				RefreshTransition();
			}
			else
			{
				RefreshProperty(property);
			}
		}

		private void RefreshProperty(PropertyTransition property)
		{
			// Rows match on the source item's name and the property name. Rows without a
			// SourceItem never match, and a miss falls back to a full rebuild.
			AnimationPropertyListData listData = Data.FirstOrDefault(d => d.SourceItem?.ItemName == property.ItemName && d.PropertyName == property.PropertyName);
			if (listData != null)
			{
				listData.Refresh(property);
			}
			else
			{
				RefreshTransition();
			}
		}

		public void RefreshTransition()
		{
			if (CurrentTransition != null)
			{
				// Both views get the same Data list, so a row index points to the same property in
				// each.
				Data = CurrentTransition.GetAllPropertiesTransitions();
				_properties.ShowTransition(Data);
				_transitions.ShowTransition(Data);
			}
			else
			{
				Data = null;
				_properties.Clear();
				_transitions.Clear();
			}
		}

		private void ShowCurrentTransition()
		{
			RefreshTransition();
			_transitionProperties.Refresh(CurrentTransition);
		}

		public EasingPopup ShowEasingPopup(Vector2 position)
		{
			// Remembers the scroll position at the moment the popup opens; OnPropertiesScroll
			// compares later positions against it.
			_showEasingScrollValue = _properties.ScrollRect.Value();
			_popups.Easing.Show(position);
			return _popups.Easing;
		}

		public void CloseIfInvalid()
		{
			if (IsVisible)
			{
				// Closes when the transition's target no longer belongs to the symbol that is open
				// in the workspace.
				if (CurrentTransition.Target.ParentSymbol != Workspace.Current)
					ClearAndHide();
			}
		}

		private void OnPropertiesScroll(Vector2 arg)
		{
			// The popup is hidden only while the vertical scrollbar is active and the list has
			// moved away from the remembered position by more than the 0.0001 FuzzyEquals
			// tolerance.
			if (_popups.Easing.IsVisible && _properties.ScrollRect.verticalScrollbar.gameObject.activeSelf)
			{
				if (!Assets.Telriren.UnityUtils.UnityExtensions.Vector2Extensions.FuzzyEquals(_showEasingScrollValue, _properties.ScrollRect.Value(), 0.0001f))
				{
					_popups.Easing.IsVisible = false;
				}
			}
		}

		public void TryRefresh()
		{
			if (CurrentTransition != null && IsVisible)
			{
				RefreshTransition();
			}
		}
	}

}
