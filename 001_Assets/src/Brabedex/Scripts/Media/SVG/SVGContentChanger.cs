/*
 * Switches an image item between its default content and one SVG content object, which is created
 * on first use under the item's RectTransform and reused after that. Both switches go through
 * SetContent: it hides the current content, gives the new one the same pivot and local position,
 * moves the children across and shows the new one. The Color setter reaches only the SVG image, so
 * it does nothing before the first SetSVGContent call.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Media.SVG;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Media.SVG {
    public class SVGContentChanger {
        private SVGContent _svgContent;
        
        private readonly IImageItem _item;

        public SVGContentChanger(IImageItem item) {
            _item = item;
        }
        
        public Color Color {
            set {
                if (_svgContent != null) {
                    _svgContent.Image.color = value;                    
                }
            }
        }

        public void SetImageContent() {
            SetContent(_item.DefaultContent);
        }

        public SVGContent SetSVGContent() {
            if (_svgContent == null) {
                _svgContent = 
                    SVGContent.Instantiate(((ItemBase)_item).RectTransform);                
            }

            SetContent(_svgContent.RectTransform);
            Color = (Color)((ItemBase)_item).Color;            

            return _svgContent;            
        }
        
        private void SetContent(RectTransform content) {
            // Switching to the content that is already shown does nothing.
            if (_item.Content != content) {
                _item.Content.gameObject.SetActive(false);

                content.pivot = _item.Content.pivot;
                content.localPosition = _item.Content.localPosition;
                
                // The children are copied to a list first because reparenting removes them from
                // the collection being enumerated. Passing true keeps their world positions.
                foreach (Transform child in _item.Content.Cast<Transform>().ToList()) {
                    child.SetParent(content, true);
                }

                _item.SetContent(content);
                content.gameObject.SetActive(true);                
            }            
        }
    }
}
