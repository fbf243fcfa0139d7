/*
 * Declares an empty class with no members.
 */
namespace Brabedex.Scripts.FigmaImport
{
    public class FigmaTokenHolder
    {
    }
}
