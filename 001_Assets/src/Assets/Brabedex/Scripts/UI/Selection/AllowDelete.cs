/*
 * Component whose inspector-set flag reports whether deletion is allowed. The property is virtual
 * so subclasses can derive the value differently.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Selection
{
   public class AllowDelete : BehaviourBase, IAllowDelete
   {
      [SerializeField] private bool _isDeleteAllowed;

      public virtual bool IsDeleteAllowed {
         get { return _isDeleteAllowed; }
         set { _isDeleteAllowed = value; }
      }
   }
}
