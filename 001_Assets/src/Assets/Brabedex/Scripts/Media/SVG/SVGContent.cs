/*
 * Component for the SVG content prefab at the given resources path. Instantiate creates a copy
 * under an optional parent, and Image fetches and caches the SVGImage component on first use.
 */
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Media.SVG
{
    [ResourcesPath("Prefabs/WorkspaceItems/SVGContent")]
    public class SVGContent : RectTransformBehaviour
    {
        public static SVGContent Instantiate(Transform parent = null)
        {
            return ResourcesSingleton<SVGContent>.Instantiate(parent);
        }

        SVGImporter.SVGImage _image;

        public SVGImporter.SVGImage Image
        {
            get
            {
                Initialize();
                return _image;
            }
        }

        void Initialize()
        {
            // The component lookup happens once; later calls reuse the cached reference.
            if (_image == null) _image = GetComponent<SVGImporter.SVGImage>();
        }
        
    }
}
