/*
 * Media that shows an SVG resource on an image item. Apply switches the item to its SVG content
 * and assigns the resource's vector graphics. Remove switches the item back to its default image
 * content.
 */
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Media.SVG;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.Media.SVG {
    public class SVGMedia : ItemMedia {        
        private SVGContent _content;

        private readonly SVGResource _resource;
        
        public SVGMedia(ItemBase item, SVGResource resource) : 
            base(item, resource) {
            _resource = resource;
        }
        
        public override void Apply() {            
            _content = ((IImageItem)Item).ContentChanger.SetSVGContent();
            _content.Image.vectorGraphics = _resource.GetAsset();
        }

        public override void Remove() {
            ((IImageItem)Item).ContentChanger.SetImageContent();
        }
    }
}
