using Brabedex.Scripts.Media.SVG;
using UnityEngine;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    /// <summary>
    /// An item whose content can show an image or an SVG: the content changer swaps the shown
    /// content, and the default content is the one the item was made with.
    /// </summary>
    public interface IImageItem
    {
        SVGContentChanger ContentChanger { get; }
        RectTransform Content { get; }
        RectTransform DefaultContent { get; }
        void SetContent(RectTransform content);
    }
}
