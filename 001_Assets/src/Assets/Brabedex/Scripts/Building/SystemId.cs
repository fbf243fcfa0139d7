/*
 * Lists system identifiers; it has only the one built-in member.
 */
namespace Assets.Brabedex.Scripts.Building
{
    public enum SystemId
    {
        BrabedexBuiltIn
    }
}
