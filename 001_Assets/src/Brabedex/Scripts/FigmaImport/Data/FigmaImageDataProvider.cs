/*
 * Has Figma render the added nodes into images at the import's scale, a few nodes a request, and
 * downloads each image into the download folder before moving it into the workspace's resources
 * folder. ProgressEvent tells how many images are done, from the thread that downloaded the last.
 * Nodes Figma can't render get no image; a cancellation stops between images.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Media;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;
using RestSharp;

namespace Brabedex.Scripts.FigmaImport.Data
{
    public class FigmaImageDataProvider : FigmaDataProviderBase
    {
        /// <summary>
        /// Ids sent in one images request; 45 ids go out as three requests of 20, 20 and 5.
        /// </summary>
        private const int IdsPerRequest = 20;

        public event Action<FigmaImageDataProvider, int> ProgressEvent;

        private readonly string _fileId;
        private readonly MediaManager _mediaManager;
        private readonly string _format;
        private readonly float _scale;
        /// <summary>
        /// Keyed by node id, so adding a node twice, or two nodes with one id, keeps only the last
        /// one and asks for a single image.
        /// </summary>
        private readonly Dictionary<string, Node> _nodes = new Dictionary<string, Node>();

        public FigmaImageDataProvider(string fileId, MediaManager mediaManager, string format, float scale)
        {
            _fileId = fileId;
            _mediaManager = mediaManager;
            _format = format;
            _scale = scale;
        }

        /// <summary>
        /// The number of distinct ids, which is also how many progress steps a full run of
        /// GetImages reports.
        /// </summary>
        public int IdsCount => _nodes.Count;

        public void AddObject(Node node)
        {
            _nodes[node.id] = node;
        }

        /// <summary>
        /// Ids are numbered in dictionary order and grouped by index / 20, one request per group.
        /// Each id counts one progress step whether or not an image came, and the result maps a
        /// node to its resource path only for images that were downloaded. A cancellation ends both
        /// loops and returns what was done so far; an error answer thrown by Get leaves the method
        /// with no result.
        /// </summary>
        public async Task<Dictionary<Node, string>> GetImages(string path, CancellationTokenSource cancellation)
        {
            var result = new Dictionary<Node, string>();
            var done = 0;
            // The download folder is made first; CreateDirectory does nothing when it already
            // exists.
            Directory.CreateDirectory(path);
            foreach (var ids in _nodes.Keys.Select((id, index) => new { id, index })
                         .GroupBy(p => p.index / IdsPerRequest, p => p.id))
            {
                if (cancellation.IsCancellationRequested)
                {
                    break;
                }

                // The image addresses of the whole group are awaited before any of its downloads
                // starts, and downloads then go one at a time.
                var images = await GetImageUrls(ids.ToList(), cancellation.Token);
                foreach (var id in ids)
                {
                    if (cancellation.IsCancellationRequested)
                    {
                        break;
                    }

                    // A missing id or a null address means no download, but the id still counts
                    // toward progress.
                    var url = images.TryGetValue(id, out var value) ? value : null;
                    var file = url == null ? null : await DownloadImage(url, path, cancellation.Token);
                    if (file != null)
                    {
                        result.Add(_nodes[id], file);
                    }

                    done++;
                    ProgressEvent?.Invoke(this, done);
                }
            }

            return result;
        }

        /// <summary>
        /// Scale is written with the invariant culture, so 1.5 goes out as "1.5" and not "1,5"
        /// under a comma locale. A cancelled request gives null, which becomes an empty map, so no
        /// id in the group gets an image.
        /// </summary>
        private async Task<Dictionary<string, string>> GetImageUrls(List<string> ids, CancellationToken cancellation)
        {
            var request = new RestRequest("images/{key}", Method.GET);
            request.AddUrlSegment("key", _fileId);
            request.AddQueryParameter("ids", string.Join(",", ids));
            request.AddQueryParameter("format", _format);
            request.AddQueryParameter("scale", _scale.ToString(System.Globalization.CultureInfo.InvariantCulture));
            var response = await Get<FigmaImagesResponse>(request, cancellation);
            return response?.images ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// The bytes are written under a unique name in the download folder, then moved to a fresh
        /// resource path from the media manager, which is what the caller gets. A cancelled
        /// download returns null and writes nothing.
        /// </summary>
        private async Task<string> DownloadImage(string url, string path, CancellationToken cancellation)
        {
            var content = await Download(url, cancellation);
            if (content == null)
            {
                return null;
            }

            var extension = "." + _format;
            var downloadFile = Path.Combine(path, _mediaManager.CreateUniqueName(extension));
            File.WriteAllBytes(downloadFile, content);
            var resourceFile = _mediaManager.CreateResourcePath(extension);
            File.Move(downloadFile, resourceFile);
            return resourceFile;
        }
    }
}
