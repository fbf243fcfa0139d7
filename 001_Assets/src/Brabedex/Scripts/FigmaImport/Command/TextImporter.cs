/*
 * Makes a Figma text into a text item with its characters, font, size, style, alignment, line
 * height and colour.
 */
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityUtils;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;
using UnityEngine;

namespace Brabedex.Scripts.FigmaImport.Command
{
    public class TextImporter : ItemImporterBase
    {
        public TextImporter(ImportFromFigmaCommand command, FigmaImporterBase parent, Node node, Node frame)
            : base(command, parent, node, frame)
        {
        }

        protected override Item CreateNodeItem()
        {
            var text = TextItem.Instantiate(Command.Workspace);
            text.WasRenamed = true;
            text.Text = Node.characters;
            // With no visible solid fill and no background colour, FillColor is null and the text
            // keeps the colour TextItem.Instantiate gave it.
            var color = Node.FillColor;
            if (color != null)
            {
                text.Color = color.Value;
            }

            var style = Node.style;
            if (style != null)
            {
                text.Font = style.fontFamily;
                // Figma font sizes are floats and the item takes whole sizes: 13.5 gives 14, while
                // 12.5 gives 12, as Mathf.RoundToInt sends halves to the even number.
                text.FontSize = Mathf.RoundToInt(style.fontSize);
                // Bold when the Figma weight is 700 or more; 400, the default, stays regular.
                text.FontStyle = FontUtil.GetFontStyle(style.IsBold, style.italic);
                text.Align = GetAlign(style.textAlignHorizontal);
                // Spacing is the ratio of line height to the unrounded font size, e.g. 24 px over
                // 16 px gives 1.5; the check keeps a zero size from dividing and a missing line
                // height of 0 from giving zero spacing.
                if (style.fontSize > 0 && style.lineHeightPx > 0)
                {
                    text.LineSpacing = style.lineHeightPx / style.fontSize;
                }
            }

            return text;
        }

        /// <summary>
        /// Only the top row of TextAnchor is used; any value other than RIGHT or CENTER, null
        /// included, gives UpperLeft.
        /// </summary>
        private static TextAnchor GetAlign(string align)
        {
            if (align == FigmaTypeStyle.AlignRight)
            {
                return TextAnchor.UpperRight;
            }

            return align == FigmaTypeStyle.AlignCenter ? TextAnchor.UpperCenter : TextAnchor.UpperLeft;
        }
    }
}
