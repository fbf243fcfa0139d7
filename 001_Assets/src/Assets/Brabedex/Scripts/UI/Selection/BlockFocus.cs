/*
 * Component with no members; only its presence on a GameObject can be checked.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Selection
{
   public class BlockFocus : MonoBehaviour
   {
      
   }
}
