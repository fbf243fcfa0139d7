/*
 * Tracks the TransitionIcon components under a transition view and keeps their scale in step with
 * the workspace zoom. The icons are collected once at construction. Initialize must be called
 * before RefreshScale, which reads the stored workspace.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
   public class TransitionIcons
   {
      private readonly List<TransitionIcon> _icons = new List<TransitionIcon>();
      private float? _scale;
      private Workspace _workspace;

      public TransitionIcons(Transform parent) {
         // Replaces the empty list from the field initializer with the icons found under the
         // parent at this moment; icons added later are not tracked.
         _icons = parent.GetComponentsInChildren<TransitionIcon>().ToList();
      }

      public void Remove(Component icon) {
         Remove(icon.GetComponent<TransitionIcon>());
      }

      public void Remove(TransitionIcon icon) {
         _icons.Remove(icon);
      }

      public void Initialize(Workspace workspace) {
         _workspace = workspace;
         foreach (var icon in _icons) icon.Initialize(workspace);
      }

      public void RefreshScale() {
         // _scale starts as null, so the first call always refreshes. Later calls skip the icon
         // loop until ContentZoom changes.
         if(_scale == _workspace.ScrollableContainer.ContentZoom) return;
         _scale = _workspace.ScrollableContainer.ContentZoom;
         foreach (var icon in _icons) icon.RefreshScale();
      }
   }
}
