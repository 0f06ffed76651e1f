using System;
using System.Net;
using System.Threading;
using SolleNix.Utils.Base.Logging;
using System.ComponentModel;
using SolleNix.Utils.External;
using System.Net.Http;

namespace SolleNix.Utils.Network
{
    /// <summary>
    /// DownloadWrapper class
    /// </summary>
    public class DownloadWrapper
    {
        private readonly ManualResetEvent _manualResetEvent;
        private string _downloadUrl;
        private string _downloadFilePath;
        private int _downloadingTimeout;

        /// <summary>
        /// DownloadWrapper constructor
        /// </summary>
        /// <param name="downloadUrl">Url to download the file from</param>
        /// <param name="downloadFilePath">Path to save the file to</param>
        /// <param name="downloadingTimeout">Downloading timeout in milliseconds</param>
        public DownloadWrapper(string downloadUrl, string downloadFilePath, int downloadingTimeout)
        {
            _downloadFilePath = downloadFilePath;
            _downloadUrl = downloadUrl;
            _downloadingTimeout = downloadingTimeout;
            // Starts unsignalled; only the completion handler sets it, and never resets it.
            _manualResetEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Gets/Sets download url
        /// </summary>
        private string DownloadUrl
        {
            get { return _downloadUrl; }
            set { _downloadUrl = value; }
        }

        /// <summary>
        /// Gets/Sets download file path
        /// </summary>
        private string DownloadFilePath
        {
            get { return _downloadFilePath; }
            set { _downloadFilePath = value; }
        }

        /// <summary>
        /// Gets/Sets download timeout
        /// </summary>
        private int DownloadingTimeout
        {
            get { return _downloadingTimeout; }
            set { _downloadingTimeout = value; }
        }

        /// <summary>
        /// DownloadProgressChanged event
        /// </summary>
        public event DownloadProgressChangedEventHandler DownloadProgressChanged;

        /// <summary>
        /// DownloadProgressChanged event handler
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The sender passed on is the internal WebClient.
            DownloadProgressChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// DownloadFileCompleted event
        /// </summary>
        public event AsyncCompletedEventHandler DownloadFileCompleted;

        /// <summary>
        /// DownloadFileCompleted event handler
        /// </summary>
        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Listeners run before the waiting thread is released, so they finish before
            // DownloadFile returns after a completion.
            DownloadFileCompleted?.Invoke(sender, e);
            // Set also runs on failure or cancel, so the signal does not mean the file is
            // complete.
            _manualResetEvent.Set();
        }
        
        /// <summary>
        /// Downloads file from the web async
        /// </summary>
        public string DownloadFile()
        {
            try
            {
                // Each call makes a new WebClient that callers cannot reach, so CancelDownloading
                // needs a client from elsewhere.
                var wc = new WebClient();
                wc.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                wc.DownloadFileCompleted += WebClient_DownloadFileCompleted;
                wc.DownloadFileAsync(new Uri(DownloadUrl), DownloadFilePath);
                // The wait result is not checked, so after a timeout the path is returned while
                // the download may still be running.
                _manualResetEvent.WaitOne(DownloadingTimeout);
                // The same path is returned whether the download succeeded, failed or timed out.
                return DownloadFilePath;
            }
            catch (Exception exception)
            {
                // Only synchronous errors such as a bad Uri reach this handler; download failures
                // arrive through DownloadFileCompleted.
                throw new Exception($"Url:{DownloadUrl}; downloadFilePath:{DownloadFilePath}", exception);
            }
        }

        /// <summary>
        /// Cancels file downloading
        /// </summary>
        /// <param name="webClient">Web client which performs the downloading</param>
        public void CancelDownloading(WebClient webClient)
        {
            // Cancelling still raises DownloadFileCompleted, with Cancelled set.
            webClient.CancelAsync();
        }
    }
}
