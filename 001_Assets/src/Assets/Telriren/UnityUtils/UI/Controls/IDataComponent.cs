namespace Assets.Telriren.UnityUtils.UI.Controls
{
    // A view that shows one data element.
    public interface IDataComponent<T>
    {
        T Data { get; set; }
    }
}
