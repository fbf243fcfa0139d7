// Stands in for the New UI Widgets package (not to be had): ColorPicker, the picked colour, read
// and set as Color or Color32. Setting it raises OnChange with the new colour.
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    public class ColorPickerChangeEvent : UnityEvent<Color32>
    {
    }

    public class ColorPicker : MonoBehaviour
    {
        private Color32 _color = new Color32(255, 255, 255, 255);

        public ColorPickerChangeEvent OnChange = new ColorPickerChangeEvent();

        public Color32 Color32
        {
            get => _color;
            set
            {
                _color = value;
                OnChange.Invoke(_color);
            }
        }

        public Color Color
        {
            get => _color;
            set => Color32 = value;
        }
    }
}
