/*
 * Exposes the parent artboard's selectable. It returns null when the artboard has children and is
 * not yet selected. The artboard is looked up in Awake.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Selection
{
   public class ArtboardEditContent : MonoBehaviour, ISelectableProvider
   {
      private Artboard _artboard;
      public ISelectable Selectable
      {
         get
         {
            if (_artboard.ChildrenCount != 0 && !_artboard.Selectable.IsSelected) return null;
            return _artboard.Selectable;
         }
      }

      private void Awake() {
         _artboard = GetComponentInParent<Artboard>();
      }
   }
}
