/*
 * DynamoDB row in the "BrabedexConfig" table holding an update's download URL and version. Its
 * hash key defaults to DatabaseKeys.UpdateConfig.
 */
using Amazon.DynamoDBv2.DataModel;
using Assets.Brabedex.Scripts.Database;

namespace Brabedex.Scripts.Database.Updates
{
    [DynamoDBTable("BrabedexConfig")]
    public class UpdateConfig
    {
        [DynamoDBHashKey]
        public string PartitionKey = DatabaseKeys.UpdateConfig;
        [DynamoDBProperty] public string Url;
        [DynamoDBProperty] public string Version;

        public UpdateConfig(string url, string version)
        {
            Url = url;
            Version = version;
        }
        
        /// <summary>
        /// The DynamoDB object mapper needs a parameterless constructor to create instances when
        /// loading.
        /// </summary>
        public UpdateConfig() {}
    }
}
