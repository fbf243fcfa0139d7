/*
 * One list of a context menu (the root menu or a submenu): a copy of its template item for each
 * entry, and a copy of its "Separator" child for each null entry.
 */
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Controls.Menu
{
    public class ContextMenuPage : RectTransformBehaviour
    {
        /// <summary>
        /// Every object AddCopy made for the current list; Show destroys them before it builds the
        /// next one.
        /// </summary>
        private readonly List<GameObject> _copies = new List<GameObject>();
        private GameObject _template;
        private GameObject _separator;

        protected override void Awake()
        {
            base.Awake();
            // The first item view found, active or not, is the template; the cast needs the
            // implementer to be a Component. It is hidden so that only its copies show.
            _template = ((Component) GetComponentInChildren<IDataComponent<ContextMenuItemData>>(true)).gameObject;
            _template.SetActive(false);
            // Transform.Find with a plain name searches direct children only, so the separator
            // must sit right under the page.
            var separator = transform.Find("Separator");
            if (separator != null)
            {
                _separator = separator.gameObject;
                _separator.SetActive(false);
            }
        }

        public void Show(List<ContextMenuItemData> data)
        {
            IsVisible = true;
            foreach (var copy in _copies)
            {
                Destroy(copy);
            }
            _copies.Clear();
            foreach (var itemData in data)
            {
                if (itemData == null)
                {
                    // With no Separator child, null entries are simply skipped.
                    if (_separator != null)
                    {
                        AddCopy(_separator);
                    }
                    continue;
                }
                var copy = AddCopy(_template);
                copy.GetComponent<IDataComponent<ContextMenuItemData>>().Data = itemData;
            }
        }

        private GameObject AddCopy(GameObject original)
        {
            // Copies go under the original's parent, so they line up among the template's
            // siblings.
            var copy = Instantiate(original, original.transform.parent, false);
            copy.SetActive(true);
            _copies.Add(copy);
            return copy;
        }
    }
}
