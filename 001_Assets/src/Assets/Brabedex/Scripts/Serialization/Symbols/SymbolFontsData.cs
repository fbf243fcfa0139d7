/*
 * Holds a list of font references for serialization; the field is readonly, so the list instance
 * stays fixed while its contents can change.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Fonts;

namespace Assets.Brabedex.Scripts.Serialization.Symbols
{
  public class SymbolFontsData
  {
    public readonly List<FontReferences> Fonts = new List<FontReferences>();

    public SymbolFontsData()
    {
    }

    public SymbolFontsData(SymbolFonts fonts)
    {
    }
  }
}
