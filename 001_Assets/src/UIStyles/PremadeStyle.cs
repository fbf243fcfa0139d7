/*
 * Premade style templates, from Empty through common UI controls.
 */
using UnityEngine;

namespace UIStyles
{
    public enum PremadeStyle { Empty, Text, Image, Button, InputField, Dropdown, ScrollRect, Scrollbar, Slider, Toggle }

}
