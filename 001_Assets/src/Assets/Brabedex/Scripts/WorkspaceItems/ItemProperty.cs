/*
 * Names each editable property a workspace item can have, covering geometry, media, color, text,
 * masking, scrolling, stroke, symbols, shadow, and lock and visibility flags.
 */
namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    /// <summary>
    /// Members take implicit values from their order, starting at zero, so inserting or reordering
    /// a member changes the number behind every later one.
    /// </summary>
    public enum ItemProperty
    {
        Anchor,
        X,
        Y,
        Width,
        Height,
        MediaFile,
        IsMediaEnabled,
        Rotation,
        Color,
        Opacity,
        ChildrenOffsetX,
        ChildrenOffsetY,
        Interactable,
        Font,
        Text,
        Align,
        FontSize,
        FontStyle,
        LineSpacing,
        LetterSpacing,
        WasRenamed,
        AlignByGeometry,
        MaskChildren,
        Horizontal,
        Vertical,
        Radius,
        ScrollBounds,
        DragBounds,
        StrokeColor,
        StrokeWidth,
        IsStrokeEnabled,
        IsHome,
        SelectedArtboard,
        SelectedArtboardReference,
        SymbolName,
        SymbolChildrenOffset,
        SymbolSize,
        IsShadowEnabled,
        ShadowX,
        ShadowY,
        ShadowBlur,
        ShadowColor,
        IsLocked,
        IsHidden,
        IsProportionsLocked,
        SketchId
    }
}
