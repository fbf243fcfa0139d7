/*
 * Item preview clicks for an artboard; clicks are not forwarded.
 */
namespace Assets.Brabedex.Scripts.Preview
{
    public class ArtboardPreviewClicks : ItemPreviewClicks
    {
        protected override bool ShouldForwardClicks
        {
            get { return false; }
        }
    }
}
