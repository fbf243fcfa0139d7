using System;
using System.Diagnostics;
using System.IO;
using PygmyMonkey.FileBrowser;
using Xunit;

namespace Brabedex.Tests.Files
{
    /// <summary>
    /// The editor started with a command line, as another window of it or the system starts it: the
    /// example host runs as a program of its own and prints what the editor shows.
    /// </summary>
    public class CommandLineStartTests : FileMenuHost
    {
        [Fact]
        public void SizeOrFileOfTheCommandLineIsTheOpenDocument()
        {
            ClickTopPanel("ArtboardButton");
            FileBrowser.SaveFileAnswer = Path.Combine(Folder, "Two.brabedex");
            Run(ClickFileMenu("Save as..."));

            Assert.Contains("Document: *Artboard 320x480", Start("-s \"320|480\""));
            Assert.Contains("Document: Artboard 200x300, *Artboard1 200x300", Start($"-f \"{FileBrowser.SaveFileAnswer}\""));
        }

        [Fact]
        public void AnExampleStartedInAnotherWindowIsANewDocument()
        {
            // The window that File > Examples starts beside a changed document, with the example that it ships.
            var example = Path.Combine(Folder, "UnityEngineHost", "Data", "StreamingAssets", "Examples", "Basic.brabedex");

            Assert.Contains("Artboard1 375x667; name: Untitled.brabedex", Start($"-f \"{example}\""));
        }

        private string Start(string arguments)
        {
            var player = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe");
            var start = new ProcessStartInfo("mono", $"\"{player}\" {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["PLAYER_FRAMES"] = "30";
            start.EnvironmentVariables["TMPDIR"] = Folder;
            using (var process = Process.Start(start))
            {
                var shown = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return shown;
            }
        }
    }
}
