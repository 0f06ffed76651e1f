using System;
using System.Security.Cryptography.X509Certificates;

namespace Sollenix.Service.Certificate
{
    /// <summary>
    /// Disposable wrapper around the X509 store.
    /// </summary>
    public class DisposableX509Store : IDisposable
    {
        private readonly X509Store _store;

        /// <summary>
        /// Creates new certificate store instance
        /// </summary>
        /// <param name="storeName">Certificates store</param>
        /// <param name="storeLocation">Certificates store location</param>
        public DisposableX509Store(StoreName storeName, StoreLocation storeLocation)
        {
            _store = new X509Store(storeName, storeLocation);
        }

        public X509Store Store => _store;

        /// <summary>
        /// Open the X509 store
        /// </summary>
        /// <param name="flags">Flags</param>
        public void Open(OpenFlags flags)
        {
            _store.Open(flags);
        }

        /// <summary>
        /// Close the X509 store
        /// </summary>
        public void Close()
        {
            _store.Close();
        }

        public void Dispose()
        {
            Dispose(true);
            // No finalizer exists, so this only stops finalization by derived types.
            GC.SuppressFinalize(this);
        }

        #region Private methods

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls close the store just once.
            if (_disposed)
            {
                return;
            }

            // The store is closed only when called from Dispose, not during finalization.
            if (disposing)
            {
                _store.Close();
            }

            _disposed = true;
        }

        #endregion
    }
}
