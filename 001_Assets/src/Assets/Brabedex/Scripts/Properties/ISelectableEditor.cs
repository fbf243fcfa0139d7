/*
 * A property editor with a selectable control, which the tab key moves between.
 */
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
    public interface ISelectableEditor
    {
        Selectable Selectable { get; }
    }
}
