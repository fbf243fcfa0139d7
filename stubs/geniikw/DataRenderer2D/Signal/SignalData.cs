/*
 * Stand-in for geniikw.DataRenderer2D's SignalData, the settings of a drawn signal wave. No wave
 * is drawn here and nothing reads them, so it holds nothing.
 */
namespace geniikw.DataRenderer2D.Signal
{
    public struct SignalData
    {
    }
}
