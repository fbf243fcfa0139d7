// Stands in for the New UI Widgets package (not to be had): ListView, a list view of strings shown
// by ListViewStringComponent rows.
namespace UIWidgets
{
    public class ListView : ListViewCustom<ListViewStringComponent, string>
    {
        protected override void SetData(ListViewStringComponent component, string item)
        {
            base.SetData(component, item);
            component.SetData(item);
        }
    }
}
