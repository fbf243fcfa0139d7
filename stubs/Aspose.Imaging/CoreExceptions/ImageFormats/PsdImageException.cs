/*
 * Stand-in for Aspose.Imaging's PsdImageException: a PSD image or layer that can't be read or
 * saved.
 */
using System;

namespace Aspose.Imaging.CoreExceptions.ImageFormats
{
    public class PsdImageException : Exception
    {
        public PsdImageException(string message) : base(message)
        {
        }
    }
}
