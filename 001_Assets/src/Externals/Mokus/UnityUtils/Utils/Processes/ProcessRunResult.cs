namespace Externals.Mokus.UnityUtils.Utils.Processes
{
    // What a finished process wrote and how it ended.
    public class ProcessRunResult
    {
        public ProcessRunResult(int exitCode, string output, string error)
        {
            ExitCode = exitCode;
            Output = output;
            Error = error;
        }

        public int ExitCode { get; }

        public string Output { get; }

        public string Error { get; }
    }
}
