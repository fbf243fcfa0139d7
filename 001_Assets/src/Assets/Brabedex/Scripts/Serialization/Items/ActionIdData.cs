/*
 * Stores an action reference either as a built-in action type name or as a symbol event name; an
 * event takes priority when present. IsValid accepts a type name, or any SymbolItem, since only
 * that item can resolve events. Deserialize parses the enum by name or looks up the event on the
 * item's symbol.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
  [JsonTypeName("ActionId")]
  public class ActionIdData
  {
    public string ActionTypeName;
    public string SymbolEvent;

    public ActionIdData(ActionId actionId)
    {
      if (actionId.SymbolEvent != null)
        SymbolEvent = actionId.SymbolEvent.Name;
      else
        ActionTypeName = actionId.Type.ToString();
    }

    public bool IsValid(ItemBase item)
    {
      return !ActionTypeName.IsEmpty() || item is SymbolItem;
    }

    public ActionId Deserialize(ItemBase item)
    {
      // Enum.Parse throws on a name that is not an ActionType member, and the event branch
      // requires the item to be a SymbolItem.
      return !ActionTypeName.IsEmpty()
        ? new ActionId((ActionType) Enum.Parse(typeof(ActionType), ActionTypeName))
        : new ActionId(((SymbolItem) item).Symbol.Events.GetEvent(SymbolEvent));
    }
  }
}
