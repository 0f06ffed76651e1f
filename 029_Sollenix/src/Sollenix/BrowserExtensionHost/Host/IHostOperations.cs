using System;
using System.Collections.Generic;

namespace Sollenix.BrowserExtensionHost.Host
{
    /// <summary>
    /// Represents a service that provides operations for configure native messaging host to browser.
    /// </summary>
    /// <seealso cref="T:System.IDisposable" />
    public interface IHostOperations : IDisposable
    {
        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops this instance.
        /// </summary>
        void Stop();

        /// <summary>
        /// Save Native manifest file for each registered browser.
        /// </summary>
        /// <param name="description">Host description</param>
        /// <param name="allowedExtensionIds">List of allowed browser extensions Ids for each browser</param>
        void SaveManifest(string description, Dictionary<Browser, string[]> allowedExtensionIds);

        /// <summary>
        /// Registers this instance in all supported browsers.
        /// </summary>
        void Register();

        /// <summary>
        /// Removes the registration of this instance from all supported browsers.
        /// </summary>
        void UnRegister();
    }

    /// <summary>
    /// Represents known browsers.
    /// </summary>
    public enum Browser
    {
        /// <summary>
        /// Values are explicit; keys persisted in allowedExtensionIds maps or settings depend on
        /// these numbers, so don't renumber.
        /// </summary>
        Chrome = 0,
        Firefox = 1,
        Cliqz = 2,
        Waterfox = 3,
        /// <summary>
        /// Append new browsers after the last value rather than inserting.
        /// </summary>
        MSEdge = 4
    }
}
