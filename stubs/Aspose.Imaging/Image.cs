/*
 * Stand-in for Aspose.Imaging's Image (a paid imaging library, not to be used here). Load reads
 * PSD files only, through PsdReader; other formats aren't read.
 */
using System;
using System.IO;
using Aspose.Imaging.FileFormats.Psd;

namespace Aspose.Imaging
{
    public abstract class Image : IDisposable
    {
        public static Image Load(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                return PsdReader.Read(stream);
            }
        }

        public void Dispose()
        {
        }
    }
}
