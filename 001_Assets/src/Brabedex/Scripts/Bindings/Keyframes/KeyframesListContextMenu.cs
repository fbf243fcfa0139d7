/*
 * Lets the user pick, from a context menu, a property that the item behind this keyframe list
 * entry can still take, and hands the choice back as a task. Show starts a fresh completion source
 * on each call and returns its task. Picking a menu entry completes the task with that property
 * name; hiding the menu without a pick completes it with null.
 */
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Bindings;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.UI.ContextMenu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brabedex.Scripts.Bindings.Keyframes
{
    public class KeyframesListContextMenu : ContextMenuEnabledItemBase
    {
        private KeyframesListViewItem _view;
        private TaskCompletionSource<string> _completion;
        protected override Workspace Workspace => _view.Bindings.Workspace;

        protected override void Awake()
        {
            base.Awake();
            _view = GetComponent<KeyframesListViewItem>();
        }

        public Task<string> Show(PointerEventData eventData)
        {
            _completion = new TaskCompletionSource<string>();
            Clear();
            foreach (var propertyName in _view.Bindings.CurrentBindings.GetFreeProperties(_view.Data.Item))
            {
                Add(propertyName, () => AddKeyframe(propertyName));
            }
            ShowContextMenu(eventData);
            return _completion.Task;
        }
        protected override void OnContextMenuHide()
        {
            base.OnContextMenuHide();
            // The source is set to null after a pick, so a hide that follows a pick skips this
            // block and the task is never completed twice.
            if (_completion != null)
            {
                _completion.SetResult(null);
                _completion = null;
            }
        }
        private void AddKeyframe(string propertyName)
        {
            _completion.SetResult(propertyName);
            _completion = null;
        }

        /// <summary>
        /// The body is empty, so a press on this item does not run the base class's press handling.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
        }
    }
}
