/*
 * Describes an element with a settable selection flag that can list the item actions currently
 * valid for it.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI.ActionsParts;

namespace Assets.Brabedex.Scripts.UI.Selection
{
    public interface ISelectableTransition
    {
        bool IsSelected { get; set; }
        bool DeselectWithActions { get; }
        List<ItemActionBase> GetValidActions();
    }
}
