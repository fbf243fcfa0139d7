using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Brabedex.Scripts.Constants;

namespace Brabedex.Tests
{
    /// <summary>
    /// A local replacement of an outside service (the npm packages in tests/services): a node process on the
    /// loopback port that EngineHost points the program at, started by a test and ended when it is disposed (or,
    /// where a test's set-up failed before, when the tests end).
    /// </summary>
    public sealed class LocalService : IDisposable
    {
        private readonly Process _process;

        public static LocalService DynamoDB() => new LocalService(4567, "node_modules/dynalite/cli.js --host 127.0.0.1 --port 4567 --createTableMs 0");

        public static LocalService S3() => new LocalService(4568, $"s3.js {AmazonAPIKeys.KeyID} {AmazonAPIKeys.Secret}");

        private LocalService(int port, string arguments)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "services");
            _process = Process.Start(new ProcessStartInfo("node", arguments) { WorkingDirectory = folder, UseShellExecute = false });
            AppDomain.CurrentDomain.DomainUnload += (sender, args) => Dispose();
            for (var tries = 0; !Accepts(port); tries++)
            {
                if (tries == 100 || _process.HasExited)
                {
                    Dispose();
                    throw new InvalidOperationException($"node {arguments} does not listen on port {port}");
                }
                Thread.Sleep(100);
            }
        }

        private static bool Accepts(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit();
            }
        }
    }
}
