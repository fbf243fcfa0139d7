/*
 * Uploads a local file to S3 through an AmazonS3Client extension and logs integer progress
 * percentages while the returned task runs.
 */
using System.IO;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using UnityEngine;

namespace Brabedex.Scripts.Extensions
{
    public static class AmazonS3ClientExtensions
    {
        private static int _previousProgress;

        public static Task UploadFile(this AmazonS3Client client, string fileName, string bucketName, bool isPublic, string targetFileName = null)
        {
            var stream = new FileStream(fileName,
                FileMode.Open, FileAccess.Read, FileShare.Read);
            // The key defaults to the file name without its directory; for example,
            // exports/demo.mp4 becomes demo.mp4.
            var request = new PutObjectRequest()
            {
                BucketName = bucketName,
                Key = targetFileName ?? Path.GetFileName(fileName),
                InputStream = stream,
                CannedACL = S3CannedACL.Private,
            };
            if (isPublic)
            {
                // Public uploads are readable by anyone (x-amz-acl: public-read).
                request.CannedACL = S3CannedACL.PublicRead;
            }
            Debug.Log(string.Format("Uploading file {0} to S3 size: {1}",Path.GetFileName(fileName), stream.Length));
            request.StreamTransferProgress += OnProgress;
            return client.PutObjectAsync(request);
        }

        private static void OnProgress(object sender, StreamTransferProgressArgs e)
        {
            var percents = e.PercentDone;
            // _previousProgress is static and shared by all uploads. Each distinct percentage is
            // logged once, and repeats of the same value are skipped.
            if (_previousProgress != percents)
            {
                _previousProgress = percents;
                Debug.Log(string.Format("Upload progress: {0}%", e.PercentDone));
            }
        }
    }
}
