/*
 * A RectTransformBehaviour with no added members, used as its own component type.
 */
using Brabedex.Scripts.UI.ArtboardParts;
using Assets.Telriren.UnityUtils.UI;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class SelectedArtboardContainer : RectTransformBehaviour {
      
        
    }
}
