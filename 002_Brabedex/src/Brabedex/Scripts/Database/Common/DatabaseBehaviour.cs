/*
 * Base for components that read and write DynamoDB objects. The first LoadAsync or SaveAsync
 * creates a DynamoDBContext and keeps it. That context uses the client given to SetClient, or else
 * the shared DatabaseClient.
 */
using System.Threading.Tasks;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Assets.Telriren.UnityTools.Behaviour;

namespace Brabedex.Scripts.Database.Common
{
    public abstract class DatabaseBehaviour : BehaviourBase
    {
        private DynamoDBContext _context;
        private IAmazonDynamoDB _client;

        private IAmazonDynamoDB Client  => _client ?? DatabaseClient.Instance.Client;

        private DynamoDBContext Context
        {
            get
            {
                if (_context == null)
                {
                    _context = new DynamoDBContext(Client);
                }

                return _context;
            }
        }

        /// <summary>
        /// Must be called before the first load or save, because the context keeps whichever client
        /// it was created with.
        /// </summary>
        public void SetClient(IAmazonDynamoDB client) {
            _client = client;
        }

        protected Task<T> LoadAsync<T>(object hashKey) => Context.LoadAsync<T>(hashKey);
        protected Task SaveAsync<T>(T data) => Context.SaveAsync(data);
        
        
    }
}
