// Stand-in for the Unity engine: UnityEngine.UI.RawImage, a Graphic showing a Texture.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        private Texture _texture;

        protected RawImage()
        {
        }

        public Texture texture
        {
            get { return _texture; }
            set { _texture = value; }
        }
    }
}
