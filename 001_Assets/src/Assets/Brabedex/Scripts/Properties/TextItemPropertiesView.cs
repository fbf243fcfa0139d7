/*
 * Text item section of the properties panel: registers bold and italic keyboard hotkeys and wires
 * an adjust-size button. A hotkey acts only while the view is visible. It reads the current font
 * style and toggles the matching flag, or sets that style outright when the value is null, then
 * sends the result through PropertiesView.ChangeValue. Adjust size runs one AdjustSizeCommand on
 * the workspace when some selected text item reports IsSizeJust as false.
 */
using System;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.TextWorkspaceItem.Commands;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;
using UnityExtensions = Externals.Mokus.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Properties
{
    public class TextItemPropertiesView : EditorView
    {
	    private Button _adjustSizeButton;

	    protected override void Awake()
        {
            base.Awake();
            var hotkeys = KeyboardHotkeys.Instance;
			// The listeners sit on the shared KeyboardHotkeys instance, so ChangeText itself
			// filters out calls while the view is hidden.
			hotkeys.AddListener(ChangeTextBold, ControlsConstants.BoldText);
			hotkeys.AddListener(ChangeTextItalic, ControlsConstants.ItalicText);
			_adjustSizeButton = GetComponentInChildren<Button>("AdjustSizeButton");
			_adjustSizeButton.onClick.AddListener(OnAdjustSizeClick);
		}


        private void ChangeTextItalic()
        {
            ChangeText(FontStyle.Italic, UnityExtensions.FontStyleExtensions.InvertItalic);
        }

        private void ChangeText(FontStyle fontStyle, Func<FontStyle, FontStyle> invert)
        {
			if (!IsVisible)
                return; 

            var oldVal = (FontStyle?) PropertiesView.GetValue(FontStyleName);
            // A null current style gives the plain Bold or Italic value rather than an inverted
            // one.
            if (oldVal == null)
                oldVal = fontStyle;
            else
                oldVal = invert(oldVal.Value);

            // Only the new style is supplied; the old value argument is null.
            PropertiesView.ChangeValue(new CommandPropertyValue(FontStyleName, null, oldVal));
        }

        private void ChangeTextBold()
        {
            ChangeText(FontStyle.Bold, UnityExtensions.FontStyleExtensions.InvertBold);
        }

	    /// <summary>
	    /// The property key comes from the enum name and is shared by the read and the write in
	    /// ChangeText.
	    /// </summary>
	    private static readonly string FontStyleName = ItemProperty.FontStyle.ToString();

	    private void OnAdjustSizeClick()
	    {
		    // The cast assumes every selected item is a TextItem, and the command is built only
		    // when at least one item needs resizing.
		    if (PropertiesView.Workspace.Selection.SelectedItems.Contains(s => !((TextItem) s.Item).IsSizeJust))
		    {
			    var command = new AdjustSizeCommand(PropertiesView.Workspace);
			    PropertiesView.Workspace.ExecuteCommand(command, false);
		    }
	    }
    }
}
