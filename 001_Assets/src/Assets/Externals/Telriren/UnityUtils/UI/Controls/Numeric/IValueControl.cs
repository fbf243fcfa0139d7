namespace Assets.Externals.Telriren.UnityUtils.UI.Controls.Numeric
{
    // A control that shows and edits a number, or nothing.
    public interface IValueControl
    {
        float? Value { get; set; }
    }
}
