/*
 * Stores the Artboard found on this object or its parents when the object awakes.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Selection
{
   public class ArtboardTarget : MonoBehaviour
   {
      public Artboard Artboard { get; private set; }

      private void Awake() {
         Artboard = GetComponentInParent<Artboard>();
      }
   }
}
