using System;
using System.IO;

namespace Externals.Telriren.UnityUtils.Utils.FileSystem
{
    // Moves a file for the scope of a using block; with restore it is moved back at the end.
    public class MoveFile : IDisposable
    {
        private readonly string _source;
        private readonly string _destination;
        private readonly bool _restore;

        public MoveFile(string source, string destination, bool restore)
        {
            _source = source;
            _destination = destination;
            _restore = restore;
            File.Move(source, destination);
        }

        public void Dispose()
        {
            if (_restore)
            {
                File.Move(_destination, _source);
            }
        }
    }
}
