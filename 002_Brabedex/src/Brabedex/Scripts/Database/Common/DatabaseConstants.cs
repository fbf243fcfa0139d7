using Amazon;
using Amazon.DynamoDBv2;

namespace Brabedex.Scripts.Database.Common
{
	public static class DatabaseConstants
	{
		public static readonly string IdentityPoolId = "REPLACE_WITH_COGNITO_IDENTITY_POOL_ID";
		public static readonly RegionEndpoint CognitoPoolRegion = RegionEndpoint.GetBySystemName("ap-south-1");
        public static readonly RegionEndpoint DynamoRegion = RegionEndpoint.USWest2;
        // Where the database is reached; a test points it at a local replacement.
        public static string DynamoServiceUrl = "https://dynamodb.us-west-2.amazonaws.com";
	}
}
