/*
 * A toggle bound to one TemplateData. Assigning Data also writes the template's name to the label,
 * so the value must not be null.
 */
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Video
{
    public class TemplateToggle : ToggleParts
    {
        TemplateData _data;

        public TemplateData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                Label.text = _data.Name;
            }
        }
    }
}
