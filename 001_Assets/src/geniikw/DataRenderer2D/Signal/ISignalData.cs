/*
 * Exposes signal settings as a SignalData value.
 */
namespace geniikw.DataRenderer2D.Signal
{
    public interface ISignalData
    {
        SignalData Signal { get; }
    }
}
