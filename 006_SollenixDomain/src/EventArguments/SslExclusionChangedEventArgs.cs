using System;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// Event args of `SslExclusionChanged` event in SslCertificateInspector
    /// </summary>
    public class SslExclusionChangedEventArgs : EventArgs
    {
        private readonly SslExclusion oldSslExclusion;
        private readonly SslExclusion newSslExclusion;

        /// <summary>
        /// Initializes new instance of `SslExclusionChangedEventArgs` class
        /// </summary>
        /// <param name="oldSslExclusion">SslExclusion instance with exclusions before set changes </param>
        /// <param name="newSslExclusion">SslExclusion instance with changed exclusions</param>
        public SslExclusionChangedEventArgs(SslExclusion oldSslExclusion, SslExclusion newSslExclusion)
        {
            // Both references are stored as given, without copying, and null is accepted for
            // either.
            this.newSslExclusion = newSslExclusion;
            this.oldSslExclusion = oldSslExclusion;
        }

        /// <summary>
        /// Returns a new SslExclusion instance with exclusions before set changes 
        /// </summary>
        public SslExclusion OldSslExclusion
        {
            // This is the same instance that was passed to the constructor, so handlers see any
            // later changes the sender makes to it.
            get { return oldSslExclusion; }
        }

        /// <summary>
        /// Returns a new SslExclusion instance with changed exclusions
        /// </summary>
        public SslExclusion NewSslExclusion
        {
            get { return newSslExclusion; }
        }
    }
}
