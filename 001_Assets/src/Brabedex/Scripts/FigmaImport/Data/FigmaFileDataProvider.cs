/*
 * Loads the structure of a Figma document from the files API.
 */
using System.Threading;
using System.Threading.Tasks;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;
using RestSharp;

namespace Brabedex.Scripts.FigmaImport.Data
{
    public class FigmaFileDataProvider : FigmaDataProviderBase
    {
        private readonly string _fileId;

        public FigmaFileDataProvider(string fileId)
        {
            _fileId = fileId;
        }

        /// <summary>
        /// The file id fills the {key} segment and no cancellation is passed, so the task runs to
        /// its end; Initialize still has to run on the answer before Frames holds anything.
        /// </summary>
        public Task<FigmaFile> GetData()
        {
            var request = new RestRequest("files/{key}", Method.GET);
            request.AddUrlSegment("key", _fileId);
            return Get<FigmaFile>(request, CancellationToken.None);
        }
    }
}
