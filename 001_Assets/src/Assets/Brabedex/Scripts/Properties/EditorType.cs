/*
 * Kinds of property editor; an item's Editors array picks the ones that apply to it.
 */
namespace Assets.Brabedex.Scripts.Properties
{
    public enum EditorType
    {
        Artboard,
        Item,
        Symbol,
        Text,
        Rectangle
    }
}
