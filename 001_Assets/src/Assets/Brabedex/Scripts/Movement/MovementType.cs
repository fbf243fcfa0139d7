/*
 * Lists how an item moves: static, drag, scroll or page.
 */
namespace Assets.Brabedex.Scripts.Movement
{
    public enum MovementType
    {
        Static,
        Drag,
        Scroll,
        Page
    }
}
