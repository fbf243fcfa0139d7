/*
 * Concrete scale control whose rows are TimeScaleItem, each labelling one integer as an hour.
 */
namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class TimeScale : ScaleControlBase<TimeScaleItem>
    {
    }
}
