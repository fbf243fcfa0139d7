using System.Linq;
using Assets.Brabedex.Scripts.Bindings;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Tests.Interactions;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Tests.Bindings
{
    /// <summary>
    /// A rectangle made to scroll vertically from the properties panel (which puts it in a scroll group, here
    /// made half its height, so that it has room to scroll), a second rectangle below it to bind, and the bindings
    /// of the group's scroll entered with the Bind button.
    /// </summary>
    public abstract class BindingsHost : InteractionsHost
    {
        protected readonly Rectangle Group;
        protected readonly Rectangle Bound;

        protected BindingsHost()
        {
            AddRectangle();
            ChooseVerticalMovement("Scroll");
            Group = (Rectangle)Workspace.Selection.SelectedItems.Single().Item;
            Type("HeightProperty", "50");
            Bound = AddRectangle();
            Type("YProperty", "150");
            Select(Group);
            Run(Properties.Get<Button>(b => b.name == "BindButton").SimulateAreaClick());
        }

        protected BindingsView Bindings => Workspace.Bindings;

        protected BindingsRuller Ruller => Bindings.Ruller;

        // The selected item's vertical movement, chosen from the drop-down list of the properties panel.
        protected void ChooseVerticalMovement(string movement)
        {
            var vertical = Properties.Get<DragPropertyView>(v => v.name == "DragVerticalProperty");
            Run(vertical.ComboBox.Button.SimulateAreaClick());
            Run(vertical.ComboBox.ListView.GetComponentsInChildren<ListViewStringComponent>().First(c => c.Text.text == movement).SimulateAreaClick());
        }

        // The ruler's thumb dragged to a scroll position (the ruler shows 2.5 pixels a unit).
        protected void MoveThumb(int position)
        {
            var thumb = Ruller.Get<Transform>(t => t.name == "DragPanel");
            Run(thumb.SimulateDrag((position - Ruller.ThumbPosition) * BindingsRuller.ItemPixelsWidth / BindingsRuller.ItemUnitsWidth, 0));
        }

        // The item in the preview that stands for an item of the selected artboard.
        protected ItemBase InPreview(ItemBase item)
        {
            return Workspace.Preview.Artboard.GetCorrespondingItem(item);
        }
    }
}
