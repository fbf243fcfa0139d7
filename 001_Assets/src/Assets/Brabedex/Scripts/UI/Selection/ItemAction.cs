/*
 * Each frame, when hotkeys are not blocked and exactly one item is selected, pressing the
 * item-action control enters that item. A Workspace is required on the same object.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Selection
{
   public class ItemAction : BehaviourBase
   {
      private Workspace _workspace;

      protected override void Awake() {
         base.Awake();
         _workspace = GetComponent<Workspace>();
      }

      public void Update() {
         if(_workspace.Selection.IsHotkeysBlocked) return;
         if(_workspace.Selection.SelectedItems.Count != 1) return;

         if(ControlsConstants.ItemAction.IsDown) 
            _workspace.Selection.SelectedItems.First().Enter();
      }
   }
}
