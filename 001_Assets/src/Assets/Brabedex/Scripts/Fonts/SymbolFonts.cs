/*
 * Keeps a reference count per font name. AddReference creates an entry through the factory on
 * first use. RemoveReference decrements the entry and drops it once it reaches zero, so the
 * dictionary holds only fonts with a positive count.
 */
using Assets.Brabedex.Scripts.Serialization.Json;
using Mokus2D.Collections;
using FullSerializer;

namespace Assets.Brabedex.Scripts.Fonts
{
    [JsonTypeName("SymbolFonts")]
    public class SymbolFonts
    {
        [fsProperty] private readonly FactoryDictionary<string, FontReferences> _fonts = new FactoryDictionary<string, FontReferences>(name=>new FontReferences(name));
    
        public void AddReference(string font)
        {
            _fonts.GetOrCreate(font).AddReference();
        }

        public void RemoveReference(string font)
        {
            // The font must already have an entry here.
            var reference = _fonts[font];
            reference.RemoveReferences();
            if (reference.IsEmpty)
            {
                _fonts.Remove(font);
            }
        }

        /// <summary>
        /// Removing comes before adding. So when from equals to and the count is 1, the entry is
        /// dropped and then recreated with a count of 1.
        /// </summary>
        public void ChangeFont(string from, string to)
        {
            RemoveReference(from);
            AddReference(to);
        }

        public void VerifyReferences(FactoryDictionary<string, FontReferences> references)
        {
            foreach (var font in _fonts)
            {
                var r = references[font.Key];
            }
        }

    }
}
