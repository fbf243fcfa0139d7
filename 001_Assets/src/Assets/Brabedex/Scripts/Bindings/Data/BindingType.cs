/*
 * Lists four kinds of binding, from none to the selected artboard.
 */
namespace Assets.Brabedex.Scripts.Bindings.Data
{
    public enum BindingType
    {
        NoBinding,
        Interpolated,
        Discrete,
        SelectedArtboard
    }
}
