/*
 * Lists the cursor kinds a preview can use: none, arrow, touch or hidden.
 */
namespace Assets.Brabedex.Scripts.Preview
{
    public enum PreviewCursorType
    {
        None,
        Arrow,
        Touch,
        Hidden
    }
}
