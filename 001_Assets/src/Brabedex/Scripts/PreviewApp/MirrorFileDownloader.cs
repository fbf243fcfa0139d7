/*
 * Downloads a document over HTTP and hands it to the MirrorApplication on the same object. While a
 * request is in flight, Update shows progress in the loading view. When Content-Length is present
 * it shows megabytes of a known total; otherwise it shows only the downloaded megabytes with an
 * infinite bar. An empty response, or a ZIP error while opening, becomes a WebPlayerException with
 * a localized message.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Externals.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using ICSharpCode.SharpZipLib.Zip;
using Brabedex.Scripts.MirrorWeb;
using UnityEngine;
using UnityEngine.Networking;

namespace Brabedex.Scripts.PreviewApp
{
    using Mirror = Assets.Brabedex.Scripts.Texts.Messages.Mirror;
    public class MirrorFileDownloader : BehaviourBase
    {
        /// <summary>
        /// 1024 * 1024 bytes, so sizes are shown in binary megabytes.
        /// </summary>
        private const float BytesInMB = 1048576;

        #region Fields

        private MirrorLoading _loading;
        private MirrorApplication _application;
        private UnityWebRequestAsyncOperation _request;
        /// <summary>
        /// Parsed Content-Length; null until the header is read, and reset for each download.
        /// </summary>
        private int? _fileSize;

        #endregion

        #region Methods

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            _application = GetComponent<MirrorApplication>();
        }

        #endregion

        #region Publi Methods

        /// <summary>
        /// Must run before LoadFromURL, since both that method and Update write to _loading.
        /// </summary>
        public void Initialize(MirrorLoading loading)
        {
            _loading = loading;
        }

        public async Task LoadFromURL(string url)
        {
            using (var fileLoader = UnityWebRequest.Get(url))
            {
                _fileSize = null;
                _request = fileLoader.SendWebRequest();

                await _request;

                // Cleared after completion so Update stops overwriting the loading text.
                _request = null;

                print($"file downloaded length {fileLoader.downloadHandler.data.Length}");
                
                // An empty body is reported as no prototype existing for this ID.
                if (fileLoader.downloadHandler.data.Length == 0) 
                    throw new WebPlayerException(Mirror.Errors.NoPrototypeWithThisID);
                
                _loading.LoadingText.text = Mirror.LoadingDocument;
                _loading.LoadingText.gameObject.SetActive(true);

                var ms = new MemoryStream(fileLoader.downloadHandler.data);

                try
                {
                    await _application.LoadFile(ms);
                }
                catch (ZipException e)
                { 
                    throw new WebPlayerException(Mirror.Errors.ErrorOpeningThePrototype);
                }
            }
        }
        #endregion

        #endregion

        #region Private Methods
        private void Update()
        {
            if (_request != null)
            {
                if (!_fileSize.HasValue)
                {
                    // Read each frame until the header appears; an empty header leaves the size
                    // unknown.
                    var contentLength = _request.webRequest.GetResponseHeader("Content-Length");

                    if (!contentLength.IsEmpty())
                    {
                        _fileSize = contentLength.ToInt();
                    }
                }

                _loading.LoadingText.gameObject.SetActive(true);

                if (_fileSize.HasValue)
                {
                    _loading.LoadingText.text = Mirror.LoadingXFromYMB.FormatThis(ToMBString(_request.webRequest.downloadedBytes), ToMBString(_fileSize.Value));
                    _loading.SetProgress(_request.progress);
                }
                else
                {
                    _loading.SetInfinite();
                    _loading.LoadingText.text = Mirror.LoadingXMB.FormatThis(ToMBString(_request.webRequest.downloadedBytes));
                }
            }
        }

        private string ToMBString(float value)
        {
            // Up to two decimals in the invariant culture: 1572864 bytes gives "1.5".
            return (value/BytesInMB).ToString("0.##", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
