/*
 * Groups the property editors of one panel and keeps them in step with PropertiesView. Editors
 * register themselves by property name during their own Awake. Those that implement
 * ISelectableEditor also go into a list sorted by sibling index, which drives keyboard navigation.
 * RefreshAll and RefreshProperty pull current values from PropertiesView into the editors. On
 * Start each selectable is linked left and right to its neighbour, and if a previous view is set,
 * this view's ends are chained to that view's ends whenever the view is shown.
 */
using System;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Mokus2D.Visual.Data;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
namespace Assets.Brabedex.Scripts.Properties
{
	public class EditorView : BehaviourBase
	{
		public EditorType EditorType;

		private readonly Dictionary<string, EditorPropertyBase> _editors;
		private readonly SelectorSortedList<ISelectableEditor, float> _selectableEditors;

		/// <summary>
		/// Optional. When it is set, navigation wraps between that view's selectables and this
		/// one's.
		/// </summary>
		[SerializeField] private EditorView _previousEditor;

		/// <summary>
		/// True only while the active state is being switched and the hide or refresh hooks run.
		/// </summary>
		public bool IsChangingVisibility { get; private set; }

		public override bool IsVisible
		{
			get { return gameObject.activeSelf; }
			set
			{
				// Assigning the current state again does nothing, so the hooks do not repeat.
				if (value != IsVisible)
				{
					IsChangingVisibility = true;
					gameObject.SetActive(value);
					if (!value)
					{
						foreach (EditorPropertyBase editorPropertyBase in _editors.Values)
						{
							editorPropertyBase.OnHide();
						}
					}
					else
					{
						RefreshNavigation();
					}
					IsChangingVisibility = false;
				}
			}
		}

		public EditorView()
		{
			_editors = new Dictionary<string, EditorPropertyBase>();
			// The sort key is the transform's sibling index, so navigation order follows the
			// layout order. The cast assumes every selectable editor is an EditorPropertyBase.
			_selectableEditors = new SelectorSortedList<ISelectableEditor, float>(s => ((EditorPropertyBase)s).transform.GetSiblingIndex());
		}
		protected PropertiesView PropertiesView { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			PropertiesView = GetComponentInParent<PropertiesView>();
		}

		protected override void Start()
		{
			base.Start();
			AddNavigation();
		}

		/// <summary>
		/// A duplicate property name makes Dictionary.Add throw. The error is logged with the name
		/// and rethrown. The selectable list is updated only after a successful add.
		/// </summary>
		public void RegisterView(EditorPropertyBase editor)
		{
			try
			{
				_editors.Add(editor.PropertyName, editor);
				ISelectableEditor selectable = editor as ISelectableEditor;
				if (selectable != null)
				{
					_selectableEditors.Add(selectable);
				}
			}
			catch (Exception)
			{
				Debug.LogError("Error while registering editor " + editor.PropertyName);
				throw;
			}
		}

		/// <summary>
		/// For each editor its Refresh hook runs first, then the current value is pushed in.
		/// </summary>
		public virtual void RefreshAll()
		{
			foreach (KeyValuePair<string, EditorPropertyBase> keyValuePair in _editors)
			{
				keyValuePair.Value.Refresh();
				DoRefreshProperty(keyValuePair.Key);
			}
		}

		/// <summary>
		/// Names without a registered editor are ignored.
		/// </summary>
		public void RefreshProperty(string property)
		{
			if (_editors.ContainsKey(property))
			{
				DoRefreshProperty(property);
			}
		}

		private void DoRefreshProperty(string property)
		{
			object value = PropertiesView.GetValue(property);
			// Assigning through the Value setter runs the editor's OnItemValueChanged with
			// IsChangingValue set.
			_editors[property].Value = value;
		}

		private void AddNavigation()
		{
			RefreshNavigation();
			// Adjacent pairs are linked, so n selectables give n−1 links. For example, three
			// editors give (0,1) and (1,2). With zero or one selectable no link is made.
			for (int i = 0; i < _selectableEditors.Count - 1; i++)
			{
				ISelectableEditor current = _selectableEditors[i];
				ISelectableEditor next = _selectableEditors[i + 1];
				BindEditors(current, next);
			}
		}

		public void RefreshNavigation()
		{
			if (_previousEditor != null)
			{
				// The two calls close a loop: the previous view's last selectable links to this
				// view's first, and this view's last links to the previous view's first.
				BindEditors(_previousEditor._selectableEditors, _selectableEditors);
				BindEditors(_selectableEditors, _previousEditor._selectableEditors);
			}
		}

		private void BindEditors(SelectorSortedList<ISelectableEditor, float> previous, SelectorSortedList<ISelectableEditor, float> next)
		{
			// If one list is empty, the other list's end is used in its place.
			ISelectableEditor previousEditor = previous.IsEmpty() ? next.Last() : previous.Last();
			ISelectableEditor nextEditor = next.IsEmpty() ? previous.First() : next.First();
			BindEditors(previousEditor, nextEditor);
		}

		/// <summary>
		/// Ensures both objects carry a TabSelectionChanger, then sets explicit navigation: next's
		/// left points to previous, and previous's right points to next. Navigation is a struct, so
		/// each copy is changed and then assigned back.
		/// </summary>
		private static void BindEditors(ISelectableEditor previousEditor, ISelectableEditor nextEditor)
		{
			previousEditor.Selectable.gameObject.ForceComponent<TabSelectionChanger>();
			nextEditor.Selectable.gameObject.ForceComponent<TabSelectionChanger>();

			var nextNavigation = nextEditor.Selectable.navigation;
			nextNavigation.mode = Navigation.Mode.Explicit;
			nextNavigation.selectOnLeft = previousEditor.Selectable;
			nextEditor.Selectable.navigation = nextNavigation;

			var previousNavigation = previousEditor.Selectable.navigation;
			previousNavigation.mode = Navigation.Mode.Explicit;
			previousNavigation.selectOnRight = nextEditor.Selectable;
			previousEditor.Selectable.navigation = previousNavigation;
		}

		/// <summary>
		/// Every editor's hook receives the same values and may add entries to the shared result
		/// list.
		/// </summary>
		public void AddAdditionalProperties(CommandPropertyValue[] values, List<CommandPropertyValue> result)
		{
			foreach (EditorPropertyBase editorBase in _editors.Values)
			{
				editorBase.AddAdditionalProperties(values, result);
			}
		}
	}
}
