/*
 * DEFLATE block kinds, numbered as in the format: stored, fixed Huffman and dynamic Huffman.
 */
namespace Unity.IO.Compression
{
	internal enum BlockType
	{
		Uncompressed = 0,
		Static = 1,
		Dynamic = 2
	}
}
