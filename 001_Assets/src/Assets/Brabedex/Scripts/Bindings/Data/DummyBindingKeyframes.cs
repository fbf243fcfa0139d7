/*
 * Supplies a keyframe set that passes null as the base constructor's third argument and whose
 * scroll and initial-value refresh steps do nothing.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Data
{
  public class DummyBindingKeyframes : PropertyKeyframesBase
  {
    public DummyBindingKeyframes(ItemBindings bindings, ItemBase item) : base(bindings, item, null)
    {
    }

    protected override void ScrollTo(int oldPosition, int newPosition)
    {
    }

    public override void RefreshInitialValue()
    {
    }
  }
}
