using System;

namespace Mokus2D.Util.Resources
{
    // The dispose pattern: subclasses release what they hold in Dispose(bool), which runs once.
    public abstract class DisposableBase : IDisposable
    {
        private bool _isDisposed;

        public void Dispose()
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                Dispose(true);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
