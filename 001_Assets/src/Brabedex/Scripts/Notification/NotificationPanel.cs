/*
 * Positions a notification panel under the workspace symbol path and hides its view when workspace
 * commands change. Awake caches the child view, the sibling Workspace and the starting position
 * before Start subscribes to the path and command events.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.Notification {
	public class NotificationPanel : BehaviourBase {
		public NotificationView NotificationView { get; private set; }
		public Workspace Workspace { get; private set; }
		private Vector3 _initialPosition;

		protected override void Awake() {
			base.Awake();
			NotificationView = GetComponentInChildren<NotificationView>(true);
			Workspace = this.GetComponentInSibling<Workspace>(false);
			_initialPosition = transform.localPosition;
		}
		protected override void Start() {
			base.Start();
			Workspace.SymbolsContoller.Path.ChangeEvent += OnPathChange;
			Workspace.CommandsChangeEvent += OnCommandChange;
		}

		private void OnCommandChange(Command obj) {
			NotificationView.HideIfNotJustOpened();
		}

		private void OnPathChange() {
			// Starts from the cached position so repeated changes never add up; a visible path 40
			// units tall puts the panel 40 below its start.
			Vector3 position = _initialPosition;
			if (Workspace.SymbolsContoller.Path.IsVisible) {
				position.y -= Workspace.SymbolsContoller.Path.RectTransform.rect.size.y;
			}
			transform.SetLocalPosition(y: position.y);
		}
	}
}
