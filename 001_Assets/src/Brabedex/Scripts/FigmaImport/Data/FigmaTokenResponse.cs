namespace Brabedex.Scripts.FigmaImport.Data
{
    /// <summary>
    /// The token endpoint's answer; its access_token field is read into AccessToken.
    /// </summary>
    public class FigmaTokenResponse
    {
        public string AccessToken { get; set; }
    }
}
