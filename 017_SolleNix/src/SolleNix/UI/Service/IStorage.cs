using System;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Interface allows to save and read stored data. 
    /// </summary>
    public interface IStorage<TStored> : IDisposable
    {
        /// <summary>
        /// Returns the stored value.
        /// </summary>
        /// <returns>The stored value.</returns>
        TStored GetValue();

        /// <summary>
        /// Saves the value.
        /// </summary>
        /// <param name="value">The value to save.</param>
        void SaveValue(TStored value);
    }
}
