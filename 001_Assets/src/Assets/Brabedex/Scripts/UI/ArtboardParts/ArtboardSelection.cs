/*
 * Declares the artboard selection border as a RectangleBorder bound to its own prefab resources
 * path.
 */
using Assets.Brabedex.Scripts.Focus;
using Assets.Telriren.UnityUtils.Architecture;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    [ResourcesPath("Prefabs/UI/Artboard/ArtboardSelection", false)]
    public class ArtboardSelection : RectangleBorder { }
}
