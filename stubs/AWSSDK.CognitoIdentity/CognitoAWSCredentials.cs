/*
 * Stand-in for AWSSDK.CognitoIdentity's CognitoAWSCredentials (the package isn't served here, and
 * Cognito, the service that hands out guest credentials for an identity pool, can't be reached).
 * It answers from a setting: GuestCredentials, which the host sets to the credentials a pool would
 * hand out. With none set it fails as an unreachable service does, with a WebException.
 */
using System.Net;
using Amazon.Runtime;

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : AWSCredentials
    {
        public static ImmutableCredentials GuestCredentials;

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
        }

        public override ImmutableCredentials GetCredentials()
        {
            if (GuestCredentials == null)
            {
                throw new WebException("No Cognito identity pool can be reached for guest credentials");
            }
            return GuestCredentials;
        }
    }
}
