/*
 * Counts how many users one font name has, in a form FullSerializer can store: the count starts at
 * zero, AddReference raises it and RemoveReferences lowers it.
 */
using System;
using Assets.Brabedex.Scripts.Serialization.Json;
using FullSerializer;

namespace Assets.Brabedex.Scripts.Fonts
{
    [JsonTypeName("FontReferences")]
    public class FontReferences
    {
        [fsProperty] public readonly string FontName;
        [fsProperty] public int ReferencesCount { get; private set; }

        public FontReferences(string fontName)
        {
            FontName = fontName;
        }

        public bool IsEmpty => ReferencesCount == 0;

        public void AddReference()
        {
            ReferencesCount++;
        }

        public void RemoveReferences()
        {
            ReferencesCount--;
            // The decrement runs before this check, so removing from a count of 0 throws.
            if (ReferencesCount < 0)
            {
                throw new Exception("Font references can't be less then 0");
            }
        }
    }
}
