/*
 * Wraps data in a single-entry zip archive and reads it back with SharpZipLib. The byte-array
 * overloads go through memory streams, and the stream overloads copy in 4096-byte chunks.
 */
using System.IO;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace Assets.Brabedex.Scripts.Utils
{
    public static class ZipUtil
    {
        private const string ZipEntryName = "Zip";
        private static int BufferSize = 4096;

        public static byte[] Zip (byte[] bytes)
        {
            using (MemoryStream memoryStream = new MemoryStream (bytes))
            {
                return Zip(memoryStream, 3).ToArray();
            }
        }
        
        public static MemoryStream Zip (MemoryStream inputStream, int compressionLevel = 3)
        {
            MemoryStream outputStream = new MemoryStream();
            ZipOutputStream zipStream = new ZipOutputStream(outputStream);
            zipStream.SetLevel(compressionLevel);
            ZipEntry entry = new ZipEntry(ZipEntryName);
            // The entry is stamped with the current local time, so zipping the same input twice
            // can give different bytes.
            entry.DateTime = System.DateTime.Now;
            zipStream.PutNextEntry(entry);

            StreamUtils.Copy(inputStream, zipStream, new byte[BufferSize]);
            zipStream.CloseEntry();
            // Clearing IsStreamOwner keeps Close from closing outputStream, so it can still be
            // rewound and returned.
            zipStream.IsStreamOwner = false;
            zipStream.Close();
            
            outputStream.Position = 0;
            return outputStream;
        }

        public static MemoryStream UnZip (MemoryStream inputStream)
        {
            ZipInputStream zipStream = new ZipInputStream(inputStream);
            // Only the first entry is read, and any others are ignored.
            zipStream.GetNextEntry();

            MemoryStream outputStream = new MemoryStream();
            StreamUtils.Copy(zipStream, outputStream, new byte[BufferSize]);
            // After the copy, the returned stream's Position is at its end, unlike Zip's; ToArray
            // reads the whole buffer regardless.
            return outputStream;
        }
        
        public static byte[] UnZip(byte[] bytes)
        {
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                return UnZip(memoryStream).ToArray();
            }
        }
    }
}
