using Brabedex.Scripts.FigmaImport;
using Xunit;

namespace Brabedex.Tests.FigmaImport
{
    [Collection("Figma sign-in")]
    public class DeepLinkHandlerTests : EngineHost
    {
        [Fact]
        public void SignInCallbackIsSavedForTheWaitingWindow()
        {
            var link = FigmaConstants.ExternalAuthenticationCallbackUrl + "?state=state-1&code=code-2";

            Assert.True(DeepLinkHandler.TryHandleDeepLink(new[] { "Brabedex.exe", link }));

            Assert.True(FigmaAuthenticationState.FileExists);
            FigmaAuthenticationState.Recreate();
            Assert.Equal("state-1", FigmaAuthenticationState.Instance.State);
            Assert.Equal("code-2", FigmaAuthenticationState.Instance.Code);
        }

        [Fact]
        public void OtherArgumentsAreNoCallback()
        {
            Assert.False(DeepLinkHandler.TryHandleDeepLink(new[] { "Brabedex.exe" }));
            Assert.False(DeepLinkHandler.TryHandleDeepLink(new[] { "Brabedex.exe", "/tmp/prototype.brabedex" }));
        }
    }
}
