/*
 * Extends the UIWidgets list so that each row's own Data property is assigned after the base
 * SetData, letting rows swap their data listeners and redraw.
 */
using UIWidgets;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ListViewCommon
{
    public class ListViewCustomBase<TComponent, TData> : ListViewCustom<TComponent, TData>
        where TComponent : ListViewItem<TData>
    {
        protected override void SetData(TComponent component, TData item)
        {
            base.SetData(component, item);
            component.Data = item;
        }
    }
}
