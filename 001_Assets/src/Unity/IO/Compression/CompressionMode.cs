/*
 * Chooses whether a stream decompresses or compresses; Decompress is zero.
 */
namespace Unity.IO.Compression
{
	public enum CompressionMode
	{
		Decompress,
		Compress
	}
}
