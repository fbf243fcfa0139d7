using System.Diagnostics;
using Externals.Mokus.UnityUtils.Utils.Processes;

namespace Externals.Mokus.UnityUtils.Utils
{
    public static class ProcessUtil
    {
        // Starts a program (or, through the shell, a document or address) without waiting for it.
        public static void Run(string fileName, string arguments, bool useShellExecute)
        {
            Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = useShellExecute });
        }

        // Runs a program to its end and returns what it wrote to its error stream.
        public static ProcessRunResult RunDetailed(string fileName, string arguments, bool useShellExecute)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = useShellExecute,
                RedirectStandardError = !useShellExecute,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(startInfo))
            {
                if (useShellExecute)
                {
                    process.WaitForExit();
                    return new ProcessRunResult(null);
                }
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                return new ProcessRunResult(error);
            }
        }
    }
}
