/*
 * Declares a popup type that adds no members to HideOnClickOutside.
 */
using Assets.Telriren.UnityUtils.UI.Utils;

namespace Assets.Brabedex.Scripts.Bindings.UI
{
  public class NoBindingObjectPopup : HideOnClickOutside
  {
  }
}
