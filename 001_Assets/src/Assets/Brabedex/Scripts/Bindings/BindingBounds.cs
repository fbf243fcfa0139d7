/*
 * Float range between Min and Max, with Width as Max minus Min.
 */
namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingBounds
	{
		public float Min;
		public float Max;

		public BindingBounds(float min, float max)
		{
			Min = min;
			Max = max;
		}

		public float Width => Max - Min;
	}
}
