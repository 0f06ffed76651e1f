using System;
using System.Collections.Generic;

namespace SolleNix.Utils.Rest
{
    /// <summary>
    /// Request context wrapper class. Contains all 
    /// info about request execution result
    /// </summary>
    public class RequestContext : IDisposable
    {
        #region Private Fields

        // Context key-value storage
        private readonly Dictionary<string, object> _innerStorage;

        // Url of the request
        private readonly string _requestUrl;

        // Method of the HTTP request (Ex: GET, POST and etc.)
        private readonly string _method;
        #endregion

        #region Public Properties

        /// <summary>
        /// Url of the request
        /// </summary>
        public string RequestUrl
        {
            get { return _requestUrl; }
        }
        /// <summary>
        /// Method of the HTTP request (Ex: GET, POST and etc.)
        /// </summary>
        public string Method
        {
            get { return _method; }
        }
        /// <summary>
        /// Context key-value storage
        /// </summary>
        /// <param name="key">Property name</param>
        public object this[string key]
        {
            // A missing key gives null instead of throwing, so callers cannot tell an absent key
            // from one stored as null.
            get { return _innerStorage.ContainsKey(key) ? _innerStorage[key] : null; }
            // Setting an existing key overwrites its value.
            set { _innerStorage[key] = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of the <see cref="RequestContext"/> class
        /// </summary>
        /// <param name="requestUrl">Url of the HTTP request</param>
        /// <param name="method">Method of the HTTP request (Ex: GET, POST and etc.)</param>
        public RequestContext(string requestUrl, string method)
        {
            _requestUrl = requestUrl;
            _method = method;
            // Keys are compared with the default ordinal, case-sensitive string comparison.
            _innerStorage = new Dictionary<string, object>();
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Disposes this context
        /// </summary>
        public void Dispose()
        {
            // Nothing is released here; Dispose only stores a marker entry that hooks can read
            // from the context afterwards.
            this["__THIS_IS_DISPOSED__"] = true;
        }
        #endregion
    }
}
