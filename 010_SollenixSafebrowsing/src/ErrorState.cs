/*
 * Tracks the consecutive error count, the time of the last error and the last WebException. The
 * time and the exception are read and written under a private lock.
 */
using System;
using System.Net;

namespace Sollenix.Safebrowsing
{
    internal class ErrorState
    {
        private readonly object m_SyncRoot = new object();

        internal ErrorState()
        {
            // Starts from a zero count and DateTime.MinValue, meaning no error has been seen.
            Clean();
        }

        public int ErrorsCount { get; set; }

        public DateTime LastErrorTime
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_LastErrorTime;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_LastErrorTime = value;
                }
            }
        }

        public WebException LastError
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_LastError;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_LastError = value;
                }
            }
        }

        /// <summary>
        /// Resets the count and the time but leaves LastError as it was.
        /// </summary>
        public void Clean()
        {
            ErrorsCount = 0;
            LastErrorTime = DateTime.MinValue;
        }

        private DateTime m_LastErrorTime;
        private WebException m_LastError;
    }
}
