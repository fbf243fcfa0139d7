/*
 * An observable list of interpolated property keyframes, tied to the ItemBindings it was built
 * for.
 */
using UIWidgets;

namespace Assets.Brabedex.Scripts.Bindings.Data {
  public class BindingsViewData : ObservableList<InterpolatedPropertyKeyframes> {
    private readonly ItemBindings _itemBindings;

    public BindingsViewData(ItemBindings itemBindings) : base(false) {
      _itemBindings = itemBindings;
    }
  }
}
