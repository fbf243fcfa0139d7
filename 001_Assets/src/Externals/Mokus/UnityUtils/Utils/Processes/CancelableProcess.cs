/*
 * Run wraps a started Process in a TaskCompletionSource, and the Exited event completes it. The
 * bool result is true for a clean end and false when cancelled. Cancel sets its flag before
 * killing the process, so the Exited handler sees the flag and completes the task instead of
 * failing it.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Externals.Mokus.UnityUtils.Threading;
using Debug = UnityEngine.Debug;

namespace Externals.Mokus.UnityUtils.Utils.Processes
{
    // An external program run as a cancelable task; what it writes goes to the log, and a non-zero exit code
    // that no cancel caused fails the task. Tools that report their progress on the error stream are run
    // with LogErrorToOutput, which logs that stream as output.
    public class CancelableProcess : ICancelableTask
    {
        private readonly ProcessStartInfo _startInfo;
        private Process _process;
        private bool _isCancelled;

        public CancelableProcess(ProcessStartInfo startInfo)
        {
            _startInfo = startInfo;
        }

        public bool LogErrorToOutput { get; set; }

        public Task Run()
        {
            var completion = new TaskCompletionSource<bool>();
            // Cancelled before starting: the task completes at once with false, and no process is
            // made.
            if (_isCancelled)
            {
                completion.SetResult(false);
                return completion.Task;
            }
            // EnableRaisingEvents is needed for Exited to fire, and Exited is the only thing that
            // completes the task.
            _process = new Process { StartInfo = _startInfo, EnableRaisingEvents = true };
            _process.OutputDataReceived += (sender, e) => Log(e.Data, false);
            // With LogErrorToOutput, the lines from the error stream go to the normal log rather
            // than the error log.
            _process.ErrorDataReceived += (sender, e) => Log(e.Data, !LogErrorToOutput);
            _process.Exited += (sender, e) =>
            {
                // Exit code 0 gives true, and a cancel gives false whatever the exit code was.
                if (_process.ExitCode == 0 || _isCancelled)
                {
                    completion.TrySetResult(!_isCancelled);
                }
                else
                {
                    completion.TrySetException(new Exception($"{_startInfo.FileName} exited with code {_process.ExitCode}"));
                }
            };
            _process.Start();
            // Asynchronous reading works only on redirected streams, so each stream is read only
            // when the start info redirects it; otherwise its data events never fire.
            if (_startInfo.RedirectStandardOutput)
            {
                _process.BeginOutputReadLine();
            }
            if (_startInfo.RedirectStandardError)
            {
                _process.BeginErrorReadLine();
            }
            return completion.Task;
        }

        public void Cancel()
        {
            _isCancelled = true;
            // Before Run, _process is null and only the flag gets set, so a later Run completes at
            // once with false.
            if (_process != null && !_process.HasExited)
            {
                _process.Kill();
            }
        }

        private static void Log(string line, bool isError)
        {
            // A null line is the event for the stream closing, not text to log.
            if (line == null)
            {
                return;
            }
            if (isError)
            {
                Debug.LogError(line);
            }
            else
            {
                Debug.Log(line);
            }
        }
    }
}
