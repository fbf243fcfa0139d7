/*
 * Extension helpers for UIWidgets list views. One picks the text and background colours for an
 * item state; the other scrolls to a run of matching items.
 */
using System;
using UIWidgets;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnitySystem;

namespace Assets.Telriren.UnityUtils.UI.Utils
{
    public static class ListViewUtil
    {
        public static Pair<Color> GetItemColors<TComponent, TItem>(
            this ListViewCustom<TComponent, TItem> list,
            bool isSelected,
            bool isHover)
             where TComponent : ListViewItem
        {
            Color textColor;
            Color backgroundColor;

            // Selection takes priority over hover. The pair holds the text colour first and the
            // background colour second.
            if (isSelected)
            {
                backgroundColor = list.SelectedBackgroundColor;
                textColor = list.SelectedColor;
            }
            else if (isHover)
            {
                backgroundColor = list.HighlightedBackgroundColor;
                textColor = list.HighlightedColor;
            }
            else
            {
                backgroundColor = list.DefaultBackgroundColor;
                textColor = list.DefaultColor;
            }

            return new Pair<Color>(textColor, backgroundColor);
        }

        public static void ScrollTo<TComponent, TItem>(this ListViewCustom<TComponent, TItem> list, Predicate<TItem> predicate)
            where TComponent : ListViewItem
        {
            // Finds the first match, then extends over the consecutive matches that follow it. For
            // example, matches at 4, 5 and 6 with no match at 7 give first 4 and last 7, and the
            // last match is last - 1 = 6.
            int first = list.DataSource.FindIndex(predicate);
            if (first >= 0)
            {
                int last = first + 1;
                while (list.DataSource.Count > last && predicate(list.DataSource[last]))
                {
                    last++;
                }

                // Scrolls to the end of the run and then back to its start, so the last scroll is
                // to the first matching item.
                list.ScrollTo(last - 1);
                list.ScrollTo(first);
            }
        }
    }
}
