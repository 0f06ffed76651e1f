using System;

namespace Sollenix.Commons.Network
{
    /// <summary>
    /// Thrown by <see cref="Downloader.CheckDownloadedFile"/> when a downloaded file doesn't match the checksum the server sent.
    /// </summary>
    public class ChecksumException : Exception
    {
        public ChecksumException(string message) : base(message)
        {
        }
    }
}
