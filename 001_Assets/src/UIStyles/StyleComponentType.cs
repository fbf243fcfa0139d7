/*
 * Lists the component kinds a style can hold: UI controls, layout, canvas and camera parts, plus
 * Custom. Values follow declaration order, so inserting a member shifts the numbers after it.
 */
using UnityEngine;

namespace UIStyles
{
    // A type of component than can be hold the style.
    public enum StyleComponentType
    {
        Text, Image, Button, InputField, Dropdown, ScrollRect, Scrollbar, Slider, Toggle, Custom,
        RectTransform, Group, Camera, CanvasGroup, LayoutElement, ContentSizeFitter, AspectRatioFitter,
        HorizontalLayoutGroup, VerticalLayoutGroup, GridLayoutGroup,  Canvas, CanvasScaler,
        GraphicRaycaster
    }
}
