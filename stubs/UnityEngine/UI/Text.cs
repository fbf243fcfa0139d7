// Stand-in for the Unity engine: UnityEngine.UI.Text, a Graphic showing a string.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;
        private Font _font;

        protected Text()
        {
        }

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return _font; }
            set { _font = value; }
        }
    }
}
