/*
 * Tests that ReadArguments reads launch arguments. A bare .brabedex path marks a self start with
 * that file and no size. Any other bare path gives empty arguments. A size and a file written by
 * GetCommandLine are read back after the joined line is split at spaces.
 */
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.WorkspaceParts
{
    public class CommandLineArgumentsTests
    {
        [Fact]
        public void BareBrabedexPathOpensThatFile()
        {
            var arguments = CommandLineArguments.ReadArguments(new[] { "Brabedex.exe", "/tmp/prototype.brabedex" });

            Assert.True(arguments.IsSelfStart);
            Assert.Equal("/tmp/prototype.brabedex", arguments.FilePath);
            Assert.False(arguments.IsSizeAvailable);
        }

        [Fact]
        public void OtherBareArgumentIsNoFile()
        {
            var arguments = CommandLineArguments.ReadArguments(new[] { "Brabedex.exe", "/tmp/picture.png" });

            Assert.True(arguments.IsEmpty);
        }

        [Fact]
        public void SizeAndFileWrittenByGetCommandLineAreRead()
        {
            // The line is rebuilt by splitting at single spaces, so this round trip only holds for
            // paths without spaces.
            var line = "Brabedex.exe " + CommandLineArguments.GetCommandLine(new Vector2(300, 200)) + CommandLineArguments.GetCommandLine("/tmp/x.brabedex");
            var arguments = CommandLineArguments.ReadArguments(line.Split(' '));

            // Arguments written by GetCommandLine do not mark a self start, unlike the bare path
            // in the first test.
            Assert.False(arguments.IsSelfStart);
            Assert.True(arguments.IsSizeAvailable);
            Assert.Equal(new Vector2(300, 200), arguments.SizeVector);
            Assert.Equal("/tmp/x.brabedex", arguments.FilePath);
        }
    }
}
