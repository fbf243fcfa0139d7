/*
 * A component that, on Awake, finds the BindingsView above it in the hierarchy. It also holds an
 * editing flag whose setter does nothing when given the value it already has.
 */
using Brabedex.Scripts.Extensions;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using UnityEngine;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine.UI;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Telriren.UnityTools.Behaviour;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingTools : BehaviourBase
	{
		private bool _isEditing;
		private BindingsView _bindings;

		public bool IsEditing
		{
			get { return _isEditing; }
			set
			{
				if(_isEditing == value) return;
				_isEditing = value;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// This looks up the hierarchy from this object, so the field stays null unless the
			// tools sit under a BindingsView.
			_bindings = GetComponentInParent<BindingsView>();
		}
	}
}
