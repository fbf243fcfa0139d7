/*
 * Stand-in for SVGImporter's AttributeList, the attributes of an SVG element. The declarations of
 * its style attribute count as attributes too, and win over presentation attributes.
 */
using System.Collections.Generic;
using System.Xml;

namespace SVGImporter.Document
{
    public class AttributeList
    {
        private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>();

        public AttributeList(XmlElement element)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                _attributes[attribute.LocalName] = attribute.Value;
            }
            if (_attributes.TryGetValue("style", out var style))
            {
                foreach (var declaration in style.Split(';'))
                {
                    var colon = declaration.IndexOf(':');
                    if (colon > 0)
                    {
                        _attributes[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
                    }
                }
            }
        }

        /// <summary>
        /// The attribute's value, or null when the element doesn't have it.
        /// </summary>
        public string GetValue(string name)
        {
            return _attributes.TryGetValue(name, out var value) ? value : null;
        }
    }
}
