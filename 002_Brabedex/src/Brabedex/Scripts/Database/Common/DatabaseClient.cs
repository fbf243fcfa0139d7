/*
 * Singleton that builds one DynamoDB client the first time Client is read. The client
 * authenticates with Cognito identity-pool credentials and uses the service URL and region from
 * DatabaseConstants.
 */
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.Runtime;
using Assets.Telriren.UnityUtils.Architecture;

namespace Brabedex.Scripts.Database.Common
{
    public class DatabaseClient : SelfCreatingSingleton<DatabaseClient>
    {
        private IAmazonDynamoDB _client = null;

        public IAmazonDynamoDB Client
        {
            get {
                if (_client == null)
                {
                    _credentials = new CognitoAWSCredentials(DatabaseConstants.IdentityPoolId, DatabaseConstants.CognitoPoolRegion);
                    // The URL is read only here, so changing DynamoServiceUrl after the first
                    // access does not affect this client.
                    _client = new AmazonDynamoDBClient(_credentials, new AmazonDynamoDBConfig { ServiceURL = DatabaseConstants.DynamoServiceUrl, AuthenticationRegion = DatabaseConstants.DynamoRegion.SystemName });
                }

                
                return _client;
            }
        }

        private AWSCredentials _credentials;

    }
}
