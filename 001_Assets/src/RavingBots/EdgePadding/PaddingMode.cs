/*
 * Chooses between simple and diagonal edge padding.
 */
namespace RavingBots.EdgePadding
{
    public enum PaddingMode {
        Simple,
        Diagonal,
    }
}
