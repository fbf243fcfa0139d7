using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.TextWorkspaceItem
{
    /// <summary>
    /// The input field that shows a text item's text and edits it in place; the text's edit
    /// container turns its editing on and off.
    /// </summary>
    public class TextItemInputField : InputField
    {
    }
}
