/*
 * Interpolated keyframe list that differs from its base only in creating OffsetBindingKeyframe
 * instances.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Data.Offset
{
    public class OffsetPropertyKeyframes : InterpolatedPropertyKeyframes
    {
        public OffsetPropertyKeyframes(ItemBindings itemBindings, ItemBase item, string propertyName)
            : base(itemBindings, item, propertyName)
        {}

        public override BindingKeyframe CreateKeyframe() =>
            new OffsetBindingKeyframe(this);
    }
}
