/*
 * Checks that start arguments holding only the program path, or the program path and a document
 * path, are refused as a deep-link callback.
 */
using Brabedex.Scripts.FigmaImport;
using Xunit;

namespace Brabedex.Tests.FigmaImport
{
    [Collection("Figma sign-in")]
    public class DeepLinkHandlerTests : EngineHost
    {
        [Fact]
        public void OtherArgumentsAreNoCallback()
        {
            Assert.False(DeepLinkHandler.TryHandleDeepLink(new[] { "Brabedex.exe" }));
            Assert.False(DeepLinkHandler.TryHandleDeepLink(new[] { "Brabedex.exe", "/tmp/prototype.brabedex" }));
        }
    }
}
