/*
 * Tunable offsets for transition layout, stored as a ScriptableObject asset that can be created
 * from the editor menu and is found under its resources path.
 */
using Assets.Telriren.UnityUtils.Architecture;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
   [CreateAssetMenu(fileName = "TransitionsConfig", menuName = "Config/TransitionsConfig")]
   [ResourcesPath("Config/TransitionsConfig", false)]
   public class TransitionsConfig : ResourceScriptaleObject<TransitionsConfig>
   {
      public float ItemStartEndOffset ;
      public float ArtboardOffset = 70;
      public float ArtboardStartEndOffset = 50;
      public float SymbolOffset = 24;
      public Vector2 ExternalTransitionOffset = new Vector2(-30, 70);
      /// <summary>
      /// Margin kept between an endpoint and a corner of its side; the helpers multiply it by
      /// CanvasUtil.PixelSize before use.
      /// </summary>
      public float MinBorderOffset = 9;
   }
}
