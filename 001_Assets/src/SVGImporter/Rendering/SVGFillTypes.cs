/*
 * Byte-sized enums for fill blending, fill type and gradient shape in rendering.
 */
namespace SVGImporter.Rendering
{
	public enum FILL_BLEND : byte {
		OPAQUE = 0,
		ALPHA_BLENDED,
		ADDITIVE,
		MULTIPLY
	}

	public enum FILL_TYPE : byte {
		SOLID = 0,
		GRADIENT,
		TEXTURE
	}

	public enum GRADIENT_TYPE : byte {
		LINEAR = 0,
		RADIAL,
		CONICAL
	}
}
