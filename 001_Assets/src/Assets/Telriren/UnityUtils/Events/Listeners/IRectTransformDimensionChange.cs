namespace Assets.Telriren.UnityUtils.Events.Listeners
{
    // A RectTransformBehaviour that implements it hears of every change of its rect's dimensions.
    public interface IRectTransformDimensionChange
    {
        void OnRectTransformDimensionChange();
    }
}
