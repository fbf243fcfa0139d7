/*
 * Compares a property either between two items or between two raw values.
 */
namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public interface IPropertyComparer
    {
        bool IsEqualByItem(ItemBase source, ItemBase target);
        bool IsEqual(object sourceValue, object targetValue);
    }
}
