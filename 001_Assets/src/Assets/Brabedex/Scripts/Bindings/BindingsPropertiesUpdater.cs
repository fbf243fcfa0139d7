/*
 * Queues item properties that need a refresh and flushes the queue once per frame in Update. While
 * bindings are being edited, it refreshes the preview bindings and then each queued property on
 * the preview. Otherwise the queue is simply dropped.
 */
using Assets.Externals.Telriren.UnityUtils.Collections;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingsPropertiesUpdater : RectTransformBehaviour
	{
		private BindingsView _bindings;
		private readonly MultiDictionary<ItemBase, string> _propertiesToRefesh = new MultiDictionary<ItemBase, string>();

		protected override void Awake()
		{
			_bindings = GetComponent<BindingsView>();
		}

		protected void Update()
		{
			if (!_propertiesToRefesh.IsEmpty)
			{
				if (_bindings.Workspace.IsEditingBindings)
				{
					_bindings.RefreshPreviewBindings();
					foreach (var pair in _propertiesToRefesh)
					{
						// Entries with a null item key are skipped.
						if (pair.Key == null)
						{
							continue;
						}

						foreach (var property in pair.Value)
						{
							_bindings.Workspace.Preview.RefreshProperty(pair.Key, property);
						}
					}
				}

				// The queue is cleared in both cases, so stale requests never carry into a later
				// editing session.
				_propertiesToRefesh.Clear();
			}
		}

		public void UpdateProperty(ItemBase item, string property)
		{
			_propertiesToRefesh.Add(item, property);
		}
	}
}
