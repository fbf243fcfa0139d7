/*
 * Holds a key ID and a secret as const strings, which are inlined into callers at compile time.
 */
namespace Brabedex.Scripts.Constants
{
    public static class AmazonAPIKeys
    {
        public const string KeyID = "YOUR_AWS_ACCESS_KEY_ID";
        public const string Secret = "YOUR_AWS_SECRET_ACCESS_KEY";
    }
}
