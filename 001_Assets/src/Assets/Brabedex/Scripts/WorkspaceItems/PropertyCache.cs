/*
 * Builds a table that maps a property name string to a getter/setter pair for workspace item
 * properties, and hands entries out through Get. The static constructor fills the table once, and
 * each entry is registered through Add, which keys it by the ItemProperty's ToString(). Setters
 * receive untyped values and pass them through the private To* converters. Those converters accept
 * the target type itself and a few related forms, such as numbers, strings, Unity colors and
 * vectors, and throw for anything else. Only Add writes to the table, and only during static
 * construction, so later calls just read it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Mokus2D.Effects.Tweening;
using Brabedex.Scripts.Serialization.Items;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public static class PropertyCache
    {
        /// <summary>
        /// Runs before the first access to PropertyCache, so every entry below exists before Get
        /// can be called. Dictionary.Add rejects a repeated key, so registering the same
        /// ItemProperty twice would make the type initializer fail and leave the whole class
        /// unusable.
        /// </summary>
        static PropertyCache()
        {
            // Assigned first because each Add call below writes into this dictionary; moving this
            // line after any Add would hit a null dictionary.
            Properties = new Dictionary<string, GetSetValue<object>>();

            // Each entry pairs a getter, whose result is boxed to object, with a setter that
            // converts the incoming object through a To* helper; here a bool true or the string
            // "true" both end up as IsHome = true.
            Add<Artboard> (ItemProperty.IsHome,
                           new GetSetValue<Artboard, object>(i => i.IsHome,
                                                             (i, v) => i.IsHome = ToBool(v)));

            // Each entry is registered on the type that declares the member used: Anchor and
            // Rotation go on Item, while X, Y and the other layout values go on ItemBase.
            Add<Item> (ItemProperty.Anchor,
                           new GetSetValue<Item, object>(i => i.Anchor,
                                                         (i, v) => i.Anchor = ToSerializableVector2(v)));

            Add<ItemBase> (ItemProperty.X,
                           new GetSetValue<ItemBase, object>(i => i.X,
                                                             (i, v) => i.X = ToFloat(v)));

            Add<ItemBase> (ItemProperty.Y,
                           new GetSetValue<ItemBase, object>(i => i.Y,
                                                             (i, v) => i.Y = ToFloat(v)));

            Add<ItemBase> (ItemProperty.Width,
                           new GetSetValue<ItemBase, object>(i => i.Width,
                                                             (i, v) => i.Width = ToFloat(v)));

            Add<ItemBase> (ItemProperty.Height,
                           new GetSetValue<ItemBase, object>(i => i.Height,
                                                             (i, v) => i.Height = ToFloat(v)));

            Add<ItemBase> (ItemProperty.MediaFile,
                           new GetSetValue<ItemBase, object>(i => i.MediaFile,
                                                             (i, v) => i.MediaFile = ToString(v)));

            Add<ItemBase> (ItemProperty.IsMediaEnabled,
                           new GetSetValue<ItemBase, object>(i => i.IsMediaEnabled,
                                                             (i, v) => i.IsMediaEnabled = ToBool(v)));

            Add<Item> (ItemProperty.Rotation,
                           new GetSetValue<Item, object>(i => i.Rotation,
                                                         (i, v) => i.Rotation = ToFloat(v)));

            Add<ItemBase> (ItemProperty.Color,
                           new GetSetValue<ItemBase, object>(i => i.Color,
                                                             (i, v) => i.Color = ToSerializableColor(v)));

            Add<ItemBase> (ItemProperty.ChildrenOffsetX,
                           new GetSetValue<ItemBase, object>(i => i.ChildrenOffsetX,
                                                             (i, v) => i.ChildrenOffsetX = ToFloat(v)));

            Add<ItemBase> (ItemProperty.ChildrenOffsetY,
                           new GetSetValue<ItemBase, object>(i => i.ChildrenOffsetY,
                                                             (i, v) => i.ChildrenOffsetY = ToFloat(v)));

            Add<ItemBase> (ItemProperty.Interactable,
                           new GetSetValue<ItemBase, object>(i => i.Interactable,
                                                             (i, v) => i.Interactable = ToBool(v)));

            Add<TextItem> (ItemProperty.Font,
                           new GetSetValue<TextItem, object>(i => i.Font,
                                                             (i, v) => i.Font = ToString(v)));

            Add<TextItem> (ItemProperty.Text,
                           new GetSetValue<TextItem, object>(i => i.Text,
                                                             (i, v) => i.Text = ToString(v)));

            Add<TextItem> (ItemProperty.Align,
                           new GetSetValue<TextItem, object>(i => i.Align,
                                                             (i, v) => i.Align = ToEnum<TextAnchor>(v)));

            Add<TextItem> (ItemProperty.FontSize,
                           new GetSetValue<TextItem, object>(i => i.FontSize,
                                                             (i, v) => i.FontSize = ToInt(v)));

            Add<TextItem> (ItemProperty.FontStyle,
                           new GetSetValue<TextItem, object>(i => i.FontStyle,
                                                             (i, v) => i.FontStyle = ToEnum<FontStyle>(v)));

            Add<TextItem> (ItemProperty.LineSpacing,
                           new GetSetValue<TextItem, object>(i => i.LineSpacing,
                                                             (i, v) => i.LineSpacing = ToFloat(v)));

            Add<TextItem> (ItemProperty.LetterSpacing,
                           new GetSetValue<TextItem, object>(i => i.LetterSpacing,
                                                             (i, v) => i.LetterSpacing = ToFloat(v)));

            Add<TextItem> (ItemProperty.AlignByGeometry,
                           new GetSetValue<TextItem, object>(i => i.AlignByGeometry,
                                                             (i, v) => i.AlignByGeometry = ToBool(v)));

            Add<TextItem> (ItemProperty.WasRenamed,
                           new GetSetValue<TextItem, object>(i => i.WasRenamed,
                                                             (i, v) => i.WasRenamed = ToBool(v)));


            // Registered on an interface, so this entry is typed to IMaskContainer rather than a
            // concrete item class; Add only requires a reference type.
            Add<IMaskContainer> (ItemProperty.MaskChildren,
                                 new GetSetValue<IMaskContainer, object>(i => i.MaskChildren,
                                                                         (i, v) => i.MaskChildren = ToBool(v)));


            // Movement modes accept either a MovementType value or its name as a string, through
            // ToEnum.
            Add<Rectangle> (ItemProperty.Horizontal,
                            new GetSetValue<Rectangle, object>(i => i.Horizontal,
                                                               (i, v) => i.Horizontal = ToEnum<MovementType>(v)));

            Add<Rectangle> (ItemProperty.Vertical,
                            new GetSetValue<Rectangle, object>(i => i.Vertical,
                                                               (i, v) => i.Vertical = ToEnum<MovementType>(v)));


            Add<ItemBase> (ItemProperty.Radius,
                           new GetSetValue<ItemBase, object>(i => i.Radius,
                                                             (i, v) => i.Radius = ToFloat(v)));

            // Bounds accept only an already boxed Rect; ToRect has no string or other fallback.
            Add<Rectangle> (ItemProperty.ScrollBounds,
                            new GetSetValue<Rectangle, object>(i => i.ScrollBounds,
                                                               (i, v) => i.ScrollBounds = ToRect(v)));

            Add<Rectangle> (ItemProperty.DragBounds,
                            new GetSetValue<Rectangle, object>(i => i.DragBounds,
                                                               (i, v) => i.DragBounds = ToRect(v)));


            Add<ItemBase> (ItemProperty.StrokeColor,
                           new GetSetValue<ItemBase, object>(i => i.StrokeColor,
                                                             (i, v) => i.StrokeColor = ToSerializableColor(v)));

            Add<ItemBase> (ItemProperty.StrokeWidth,
                           new GetSetValue<ItemBase, object>(i => i.StrokeWidth,
                                                             (i, v) => i.StrokeWidth = ToFloat(v)));

            Add<ItemBase> (ItemProperty.IsStrokeEnabled,
                           new GetSetValue<ItemBase, object>(i => i.IsStrokeEnabled,
                                                             (i, v) => i.IsStrokeEnabled = ToBool(v)));

            // Plain cast with no converter: the value must already be an ArtboardReference or
            // null, otherwise the setter throws InvalidCastException.
            Add<SymbolItem> (ItemProperty.SelectedArtboardReference,
                             new GetSetValue<SymbolItem, object>(i => i.SelectedArtboardReference,
                                                                 (i, v) => i.SelectedArtboardReference = (ArtboardReference)v));

            Add<SymbolItem> (ItemProperty.SymbolName,
                             new GetSetValue<SymbolItem, object>(i => i.SymbolName,
                                                                 (i, v) => i.SymbolName = ToString(v)));

            Add<Rectangle> (ItemProperty.IsShadowEnabled,
                            new GetSetValue<Rectangle, object>(i => i.IsShadowEnabled,
                                                               (i, v) => i.IsShadowEnabled = ToBool(v)));

            Add<Rectangle> (ItemProperty.ShadowX,
                            new GetSetValue<Rectangle, object>(i => i.ShadowX,
                                                               (i, v) => i.ShadowX = ToFloat(v)));

            Add<Rectangle> (ItemProperty.ShadowY,
                            new GetSetValue<Rectangle, object>(i => i.ShadowY,
                                                               (i, v) => i.ShadowY = ToFloat(v)));

            Add<Rectangle> (ItemProperty.ShadowBlur,
                            new GetSetValue<Rectangle, object>(i => i.ShadowBlur,
                                                               (i, v) => i.ShadowBlur = ToFloat(v)));

            Add<Rectangle> (ItemProperty.ShadowColor,
                            new GetSetValue<Rectangle, object>(i => i.ShadowColor,
                                                               (i, v) => i.ShadowColor = ToSerializableColor(v)));

            Add<ItemBase> (ItemProperty.IsLocked,
                           new GetSetValue<ItemBase, object>(i => i.IsLocked,
                                                             (i, v) => i.IsLocked = ToBool(v)));

            Add<ItemBase> (ItemProperty.IsHidden,
                           new GetSetValue<ItemBase, object>(i => i.IsHidden,
                                                             (i, v) => i.IsHidden = ToBool(v)));

            Add<ItemBase> (ItemProperty.IsProportionsLocked,
                           new GetSetValue<ItemBase, object>(i => i.IsProportionsLocked,
                                                             (i, v) => i.IsProportionsLocked = ToBool(v)));

            Add<ItemBase> (ItemProperty.Opacity,
                           new GetSetValue<ItemBase, object>(i => i.Opacity,
                                                             (i, v) => i.Opacity = ToFloat(v)));

            Add<SymbolItem> (ItemProperty.SymbolChildrenOffset,
                             new GetSetValue<SymbolItem, object>(i => i.SymbolChildrenOffset,
                                                                 (i, v) => i.SymbolChildrenOffset = ToSerializableVector2(v)));

            Add<SymbolItem> (ItemProperty.SymbolSize,
                             new GetSetValue<SymbolItem, object>(i => i.SymbolSize,
                                                                 (i, v) => i.SymbolSize = ToSerializableVector2(v)));

            // Direct string cast, with the same effect as ToString below: null is stored as null
            // and any non-string value throws.
            Add<ItemBase> (ItemProperty.SketchId,
                           new GetSetValue<ItemBase, object>(i => i.SketchId,
                                                             (i, v) => i.SketchId = (string) v));
        }

        /// <summary>
        /// Unboxes a Rect; any other input, null included, throws an Exception with no message.
        /// </summary>
        private static Rect ToRect (object o)
        {
            if (o is Rect)
            {
                return (Rect) o;
            }
            throw new Exception();
        }

        /// <summary>
        /// Converts to int by checking for an exact int first, then a long, then a string, and
        /// sends everything else through ToFloat.
        /// </summary>
        private static int ToInt (object source)
        {
            if (source is int)
            {
                return (int) source;
            }
            if (source is long)
            {
                // Narrowing cast in the default unchecked context, so a long outside the int range
                // keeps only its low 32 bits instead of throwing.
                return (int) (long) source;
            }
            if (source is string)
            {
                // int.Parse uses the current culture and rejects decimal text such as "12.5",
                // unlike ToFloat, which parses with the invariant culture.
                return int.Parse ((string) source);
            }
            // Remaining inputs go through ToFloat and are truncated toward zero: a double 2.7
            // becomes 2.7f and then 2, and -2.7 becomes -2. Inputs that ToFloat rejects throw
            // there.
            return (int) ToFloat (source);
        }

        /// <summary>
        /// Returns a value that is already of type T unchanged; any other input must be a string
        /// naming a member.
        /// </summary>
        private static T ToEnum<T> (object o)
        {
            if (o is T)
            {
                return (T) o;
            }
            // Enum.Parse is case-sensitive here and also accepts numeric text, so "MiddleCenter"
            // yields TextAnchor.MiddleCenter; a non-string input throws InvalidCastException at
            // the cast.
            return (T) Enum.Parse(typeof(T), (string) o);
        }

        /// <summary>
        /// Returns a SerializableColor as is, while a Unity Color or Color32 reaches
        /// SerializableColor through the implicit conversion the return statement requires. Strings
        /// and other types throw NotImplementedException.
        /// </summary>
        private static SerializableColor ToSerializableColor(object source)
        {
            if (source is SerializableColor)
            {
                return (SerializableColor) source;
            }
            if (source is Color)
            {
                return (Color) source;
            }
            if (source is Color32)
            {
                return (Color32) source;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Accepts a bool or a string. bool.Parse ignores case and surrounding whitespace, so "
        /// TRUE " gives true, while text such as "1" or "yes" throws FormatException.
        /// </summary>
        private static bool ToBool (object source)
        {
            if (source is bool)
            {
                return (bool) source;
            }
            return bool.Parse ((string) source);
        }

        /// <summary>
        /// Only a cast with no formatting: passing a number instead of a string throws
        /// InvalidCastException, and null stays null.
        /// </summary>
        private static string ToString (object source)
        {
            return (string) source;
        }

        /// <summary>
        /// Same pattern as ToSerializableColor: a SerializableVector2 is returned unchanged, a
        /// Vector2 goes through the implicit conversion the return requires, and anything else
        /// throws NotImplementedException.
        /// </summary>
        private static SerializableVector2 ToSerializableVector2(object source)
        {
            if (source is SerializableVector2)
            {
                return (SerializableVector2) source;
            }
            if (source is Vector2)
            {
                return (Vector2) source;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Used directly by most numeric setters and as the fallback of ToInt. It checks the exact
        /// boxed type first, because unboxing a boxed int or double straight to float throws.
        /// </summary>
        private static float ToFloat (object source)
        {
            if (source is float)
            {
                return (float) source;
            }
            if (source is double)
            {
                // Narrowing from double can lose precision, and values beyond the float range
                // become infinity.
                return (float) (double) source;
            }
            if (source is int)
            {
                return (int) source;
            }
            if (source is long)
            {
                // A long converts implicitly to float, so large values are rounded to the nearest
                // representable float.
                return (long) source;
            }
            if (source is string)
            {
                // With the invariant culture a dot is always the decimal separator, so "1.5"
                // parses as 1.5 whatever the system locale.
                return float.Parse((string) source, CultureInfo.InvariantCulture);
            }
            // Unsupported types, bool included, end here, and the message names the runtime type
            // that was passed.
            throw new Exception("Can't convert " + source.GetType ().FullName + " to float");
        }


        /// <summary>
        /// Looks up an entry by its ItemProperty name string. When the lookup yields null, it
        /// throws with that name instead of returning null, so callers get either an entry or an
        /// exception.
        /// </summary>
        public static GetSetValue<object> Get(string name)
        {
            var r = Properties.TryGetValue(name);
            if (r == null)
            {
                throw new Exception("No property get-set " + name + " in cache");
            }
            return r;
        }

        private static void Add<TObject> (ItemProperty property, GetSetValue<TObject, object> getSet)
            where TObject : class
        {
            // Keyed by property.ToString(), so callers of Get must pass exactly that string. The
            // pair is cast to the object-typed form so entries for different item types can share
            // one dictionary.
            Properties.Add (property.ToString(), (GetSetValue<object>) getSet);
        }

        /// <summary>
        /// Written only by Add during static construction and read only by Get afterwards.
        /// </summary>
        private static readonly Dictionary<string, GetSetValue<object>> Properties;
    }
}
