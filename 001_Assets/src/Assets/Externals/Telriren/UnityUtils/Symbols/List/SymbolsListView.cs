/*
 * Extends the base list colouring for symbol rows. Each of the selected, default and highlighted
 * states also sets the row text colour to the matching list colour. It also sets the row's icon to
 * the Toggle, Default or Hover button state.
 */
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using Assets.Brabedex.Scripts.UI.ListViewCommon;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.List
{
    public class SymbolsListView : ListViewCustomBase<SymbolListViewItem, SymbolData>
    {
        protected override void SelectColoring(SymbolListViewItem component)
        {
            base.SelectColoring(component);
            SetColors(component, SelectedColor, ButtonState.Toggle);
        }

        private void SetColors(SymbolListViewItem component, Color textColor, ButtonState buttonState)
        {
            component.Text.color = textColor;
            
            // Icon is found by child name in Awake and can be null, so the button state is set
            // only when it exists.
            if (component.Icon != null)
                component.Icon.State = buttonState;
        }

        protected override void DefaultColoring(SymbolListViewItem component)
        {
            base.DefaultColoring(component);
            SetColors(component, DefaultColor, ButtonState.Default);
        }

        protected override void HighlightColoring(SymbolListViewItem component)
        {
            base.HighlightColoring(component);
            SetColors(component, HighlightedColor, ButtonState.Hover);
        }
    }
}
