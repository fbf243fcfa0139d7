/*
 * Lists signal waveforms; Sin is the only member and the default.
 */
namespace geniikw.DataRenderer2D.Signal
{
    public enum ESignalType
    {
        Sin
    }
}
