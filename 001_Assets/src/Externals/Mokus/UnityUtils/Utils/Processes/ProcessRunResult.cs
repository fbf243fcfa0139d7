namespace Externals.Mokus.UnityUtils.Utils.Processes
{
    // What a finished process wrote to its error stream.
    public class ProcessRunResult
    {
        public ProcessRunResult(string error)
        {
            Error = error;
        }

        public string Error { get; }
    }
}
