/*
 * Downloads a URL into a local file through a speed-throttled stream in 8192-byte blocks. It
 * raises a progress event whenever the whole percentage changes and one completion event at the
 * end. DownloadFile works on the calling thread, and DownloadFileAsync runs it on the thread pool.
 * StopDownload sets a flag that the read loop checks between blocks, then waits on an
 * AutoResetEvent that DownloadFile's finally block signals. When the response has a Content-MD5
 * header, the finished file is checked against it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using SolleNix.Utils.Network;

namespace Sollenix.Commons.Network
{
    public class Downloader : IDisposable
    {
        public const string CONTENT_HASH = "Content-MD5";
        public const int DEFAULT_WAIT_STOP_TIMEOUT = 60000; //ms

        private const int BUFFER_SIZE = 8192;

        private int m_CurrentPercent;
        private long m_PercentLength;

        //downloading
        private readonly AutoResetEvent m_AutoReset = new AutoResetEvent(false);

        // data download speed limiting
        private long m_DownloadSpeedLimit;
        /// <summary>
        /// A new stream is created by each DownloadFile call and disposed by its using block when
        /// that call ends.
        /// </summary>
        private ThrottledStream m_ThrottledStream; //can be disposed from the calling thread

        // download control
        private bool m_IsMustStop;
        private bool m_IsDownloadInProgress;

        // file download checksum
        private string m_FileCheckSum;

        /// <summary>
        /// Before a download the value is stored and handed to the next ThrottledStream. While a
        /// stream exists, the setter changes that stream's limit directly.
        /// </summary>
        public long DownloadSpeedLimit
        {
            get { return m_DownloadSpeedLimit; }
            set
            {
                if (m_ThrottledStream == null)
                {
                    m_DownloadSpeedLimit = value;
                    return;
                }

                m_ThrottledStream.MaximumBytesPerSecond = value;
            }
        }

        public long BytesRead { get; set; }

        public bool IsDownloadInProgress { get; set; }

        public int DownloadingPercent
        {
            get
            {
                // m_PercentLength holds one percent of the content length, so the division gives a
                // whole percent. For a length of 5000 it is 50, and 1000 bytes read gives 20. An
                // unknown length, or one under 100 bytes, leaves it 0, and the result then stays
                // 0.
                var procent = (int)(m_PercentLength <= 0 ? 0 : BytesRead / m_PercentLength);

                return procent;
            }
        }

        public event EventHandler<ProgressChangedEventArgs> DownloadProgressChanged;

        public event EventHandler<AsyncCompletedEventArgs> DownloadFileCompleted;

        private void InvokeDownloadFileCompleted(AsyncCompletedEventArgs result)
        {
            // Clears the public progress flag before notifying, so handlers see the download as
            // finished.
            IsDownloadInProgress = false;

            var downloadFileCompletedHandler = DownloadFileCompleted;
            if (downloadFileCompletedHandler != null)
            {
                downloadFileCompletedHandler(this, result);
            }
        }

        private void InvokeDownloadingProgressChanged(ProgressChangedEventArgs percent)
        {
            var downloadProgressChanged = DownloadProgressChanged;
            if (downloadProgressChanged != null)
            {
                downloadProgressChanged(this, percent);
            }
        }

        private void DownloadingInit()
        {
            BytesRead = 0;
            m_CurrentPercent = 0;
            m_PercentLength = 0;
            m_IsMustStop = false;
            IsDownloadInProgress = true;
            m_FileCheckSum = null;
        }

        public void Dispose()
        {
            try
            {
                m_ThrottledStream.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Verbose("Cannot dispose downloader: {0}", ex);
            }
        }

        // This method downloads file from specified URL to specified destination with supplied speed limit.
        // You can track the downloading process by using the DownloadProgressChanged event.
        public void DownloadFile(string fileName, string downloadUrl, bool verifyCheckSum = true)
        {
            try
            {
                m_IsDownloadInProgress = true;
                DownloadingInit();

                var request = WebRequest.Create(downloadUrl);
                request.Proxy = GlobalProxy.Instance;
                using (var response = request.GetResponse())
                {
                    using (m_ThrottledStream = new ThrottledStream(response.GetResponseStream(), DownloadSpeedLimit))
                    using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        // A ContentLength of -1 means the server sent no length. Integer division
                        // also makes any length below 100 zero.
                        m_PercentLength = response.ContentLength == -1 ? 0 : response.ContentLength / 100;

                        var buffer = new byte[BUFFER_SIZE];

                        var byteSize = ReadDataBlock(m_ThrottledStream, ref buffer);
                        while (byteSize > 0)
                        {
                            if (m_IsMustStop)
                            {
                                // A stop request reports Cancelled with no error. The partly
                                // written file is closed by the using blocks and left on disk.
                                InvokeDownloadFileCompleted(new AsyncCompletedEventArgs(null, true, fileName));
                                return;
                            }

                            fs.Write(buffer, 0, byteSize);

                            byteSize = ReadDataBlock(m_ThrottledStream, ref buffer);
                        }

                        m_FileCheckSum = response.Headers.Get(CONTENT_HASH);
                    }
                }

                // Verification runs only after the using blocks have closed the file, so the whole
                // written content is read back.
                if (verifyCheckSum)
                {
                    CheckDownloadedFile(fileName, m_FileCheckSum);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a checksum mismatch, is reported through the completion
                // event with Cancelled set. Nothing is thrown to the caller.
                InvokeDownloadFileCompleted(new AsyncCompletedEventArgs(ex, true, fileName));
                return;
            }
            finally
            {
                m_IsDownloadInProgress = false;
                // Releases StopDownload's wait on every exit path, including cancellation and
                // errors.
                m_AutoReset.Set();
            }

            InvokeDownloadFileCompleted(new AsyncCompletedEventArgs(null, false, fileName));
        }

        public static void CheckDownloadedFile(string filenName, string fileCheckSum)
        {
            // A missing or empty header skips verification instead of failing.
            if (string.IsNullOrEmpty(fileCheckSum))
            {
                return;
            }

            if (fileCheckSum != Files.FileUtils.GetFileChecksum(filenName))
            {
                throw new ChecksumException("Checksum of the downloaded file does not match the checksum from header");
            }
        }

        private int ReadDataBlock(Stream stream, ref byte[] buffer)
        {
            var byteRead = stream.Read(buffer, 0, buffer.Length);
            BytesRead += byteRead;
            // Progress is raised only when the whole percent changes, so each 1% step fires once
            // however many blocks it spans.
            if (DownloadingPercent == m_CurrentPercent)
            {
                return byteRead;
            }

            m_CurrentPercent = DownloadingPercent;
            InvokeDownloadingProgressChanged(new ProgressChangedEventArgs(m_CurrentPercent, null));

            return byteRead;
        }

        // This method must be used in preemptive multithreading apartment for true asynchronos call.
        // See http://msdn.microsoft.com/en-us/library/system.threading.apartmentstate.aspx)
        // Actually it's a wrapper for DownloadFile method.
        //All the class events must be catched by the calling class using += operator
        public void DownloadFileAsync(string url, string fileName)
        {
            // The url comes first here but second in DownloadFile. Checksum verification is always
            // on, and events fire on a thread-pool thread.
            ThreadPool.QueueUserWorkItem(obj =>
            {
                    DownloadFile(fileName, url);
                }
            );
        }

        public void StopDownload(int waitingTimeout = DEFAULT_WAIT_STOP_TIMEOUT)
        {
            // Returns at once when no download is running. Otherwise it waits up to the timeout,
            // in milliseconds, for the current download to end.
            if (!m_IsDownloadInProgress)
            {
                return;
            }
            m_IsMustStop = true;
            m_AutoReset.WaitOne(waitingTimeout);
        }
    }
}
