/*
 * Holds editor-wide settings through a ResourcesSingleton tied to a resources path: the default
 * artboard size of 200 by 300, an artboard creation offset, sprites for selected and deselected
 * transition lines, and the rectangles shader.
 */
using Assets.Brabedex.Scripts.Serialization.Json;
using UnityEngine;
using Assets.Telriren.UnityUtils.Architecture;

namespace Assets.Brabedex.Scripts.Constants
{
    [ResourcesPath("Prefabs/Config/BrabedexConfig", false)]
    public class BrabedexConfig : ResourcesSingleton<BrabedexConfig>
    {
        public Vector2 DefaultArtboardSize = new Vector2(200, 300);
        public float CreateArtboardOffset = 100;
        public TexturesConfig Textures = new TexturesConfig();
        public Shader RectanglesShader;
    }

    [System.Serializable]
    public class TexturesConfig
    {
        public Sprite TransitionLineDeselected;
        public Sprite TransitionLineSelected;
    }
}
