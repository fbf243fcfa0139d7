/*
 * Defines a style asset that can be created from the asset menu and is found through a resources
 * path, holding the error text colour.
 */
using UnityEngine;
using Assets.Telriren.UnityUtils.Architecture;

namespace Assets.Brabedex.Scripts.Constants
{
    [CreateAssetMenu(fileName = "BrabedexStyle", menuName = "Config/BrabedexStyle")]
    [ResourcesPath("Config/BrabedexStyle", false)]
    public class BrabedexStyle : ResourceScriptaleObject<BrabedexStyle>
    {
        public Color ErrorTextColor;
    }
}
