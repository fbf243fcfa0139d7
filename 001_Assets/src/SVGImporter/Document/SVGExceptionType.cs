/*
 * Lists SVG errors: wrong type, invalid value and a matrix that cannot be inverted.
 */
namespace SVGImporter.Document
{
	public enum SVGExceptionType {
		WrongType = 0,
		InvalidValue,
		MatrixNotInvertable
	}
}
