/*
 * At Awake, stores the nearest ISelectable on this object or its parents; it is null if none is
 * found.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Selection
{
   public class BlockSelection : BehaviourBase, IBlockSelection
   {
      public ISelectable Selectable { get; private set; }

      protected override void Awake() {
         base.Awake();
         Selectable = GetComponentInParent<ISelectable>();
      }
   }
}
