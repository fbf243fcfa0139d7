/*
 * Selection behaviour for binding property items; all of its logic comes from the generic base.
 */
using Assets.Brabedex.Scripts.Bindings.Properties;

namespace Brabedex.Scripts.Bindings.Properties
{
    public class BindingPropertySelection : SelectableItemBase<BindingPropertyItem>
    {
    }
}
