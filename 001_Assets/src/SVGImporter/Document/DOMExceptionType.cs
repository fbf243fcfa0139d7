/*
 * Lists DOM error kinds numbered from zero in declaration order, so each member's value equals its
 * position.
 */
namespace SVGImporter.Document
{
	public enum DOMExceptionType {
		IndexSizeErr=0,
		DomstringSizeErr,
		HierarchyRequestErr,
		WrongDocumentErr,
		InvalidCharacterErr,
		NoDataAllowedErr,
		NoModificationAllowedErr,
		NotFoundErr,
		NotSupportedErr,
		InuseAttributeErr,
		InvalidStateErr,
		SyntaxErr,
		InvalidModificationErr,
		NamespaceErr,
		InvalidAccessErr
	}
}
