/*
 * Lists CSS display values; Inline is zero and the default, and None is last.
 */
namespace SVGImporter.Rendering
{
	public enum SVGDisplay {
		Inline = 0,
		Block,
		Flex,
		InlineBlock,
		InlineFlex,
		InlineTable,
		ListItem,
		RunIn,
		Table,
		TableCaption,
		TableColumnGroup,
		TableHeaderGroup,
		TableFooterGroup,
		TableRowGroup,
		TableCell,
		TableColumn,
		TableRow,
		None
	}
}
