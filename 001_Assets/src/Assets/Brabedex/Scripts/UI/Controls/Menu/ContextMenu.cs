/*
 * A context menu: shows a list of ContextMenuItemData at a screen point, opens the submenus of
 * its entries beside them, and closes on a click outside it or after an entry's action.
 */
using System;
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.UI.Utils;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Controls.Menu
{
    public class ContextMenu : HideOnClickOutside
    {
        /// <summary>
        /// Open submenus by depth: index i holds the page at level i+1, and CloseSubmenus(level)
        /// destroys every entry from index level on.
        /// </summary>
        private readonly List<ContextMenuPage> _submenus = new List<ContextMenuPage>();
        private ContextMenuPage _pagePrototype;

        public List<ContextMenuItemData> Data { get; set; } = new List<ContextMenuItemData>();
        public ContextMenuPage RootPage { get; private set; }
        public Vector2 PointerPressPosition { get; private set; }

        public event Action<ContextMenu> HideEvent;

        public override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                // Read before the change, so HideEvent fires only on a switch from visible to
                // hidden, not when an already hidden menu is hidden again.
                bool wasVisible = base.IsVisible;
                if (!value)
                {
                    // Hiding destroys all submenus, so a menu that is shown again starts with the
                    // root page alone.
                    CloseSubmenus(0);
                }
                base.IsVisible = value;
                if (wasVisible && !value)
                {
                    HideEvent?.Invoke(this);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            RootPage = GetComponentInChildren<ContextMenuPage>(true);
            // An empty copy of the root page, made before any entries are added, for the submenus.
            _pagePrototype = Instantiate(RootPage, RootPage.transform.parent, false);
            _pagePrototype.IsVisible = false;
        }

        public virtual void Show()
        {
            // Drops submenus left from a previous showing before the root page is refilled from
            // Data.
            CloseSubmenus(0);
            IsVisible = true;
            RootPage.Show(Data);
        }

        public void Show(List<ContextMenuItemData> data)
        {
            Show(data, Input.mousePosition);
        }

        public void Show(List<ContextMenuItemData> data, Vector2 screenPosition)
        {
            Data = data;
            PointerPressPosition = screenPosition;
            Show();
            Vector2 local;
            // The null camera suits a screen-space overlay canvas; the local point becomes the
            // root page's position, after Show has filled it.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(RectTransform, screenPosition, null, out local);
            RootPage.RectTransform.localPosition = local;
        }

        public void ShowSubmenu(ContextMenuItem item)
        {
            var page = item.GetComponentInParent<ContextMenuPage>();
            // Level of the page holding the item: 0 for the root, otherwise its index in _submenus
            // plus one. An item in _submenus[1] gives level 2, so _submenus[0] and [1] stay and
            // deeper pages close; a page not in the list gives -1 + 1 = 0 and closes all of them.
            int level = page == RootPage ? 0 : _submenus.IndexOf(page) + 1;
            CloseSubmenus(level);
            if (item.Data.Children.Count == 0)
            {
                return;
            }
            // Copies the prototype made in Awake rather than the root page, so the new page starts
            // without the root's entries.
            var submenu = Instantiate(_pagePrototype, RootPage.transform.parent, false);
            _submenus.Add(submenu);
            submenu.Show(item.Data.Children);
            Vector3[] corners = new Vector3[4];
            item.RectTransform.GetWorldCorners(corners);
            // Index 2 of GetWorldCorners is the top-right corner, so the submenu is placed at the
            // item's top-right.
            submenu.RectTransform.position = corners[2];
        }

        private void CloseSubmenus(int level)
        {
            // Walks backwards so that RemoveAt does not shift the indices still to visit.
            for (int i = _submenus.Count - 1; i >= level; i--)
            {
                Destroy(_submenus[i].gameObject);
                _submenus.RemoveAt(i);
            }
        }
    }
}
