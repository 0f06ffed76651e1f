using System;
using System.Net;

namespace SolleNix.Utils.Network
{
    /// <summary>
    /// Represents default web-proxy object
    /// </summary>
    public class DefaultWebProxy : IWebProxy
    {
        readonly object _locker = new object();

        IWebProxy _defaultProxyInstance;

        IWebProxy DefaultProxyInstance
        {
            get
            {
                // Reads and writes take the same lock, so threads exchange the instance reference
                // consistently.
                lock (_locker)
                {
                    return _defaultProxyInstance;
                }
            }

            set
            {
                lock (_locker)
                {
                    _defaultProxyInstance = value;
                }
            }
        }

        /// <summary>
        /// Creates the default web-proxy class
        /// This class doesn't use "AutoConfigUrl" because many sites blocked Direct proxy connection
        /// Fix: https://github.com/dotnet/corefx/issues/25206
        /// </summary>
        public DefaultWebProxy()
        {
        }

        public Uri GetProxy(Uri destination)
        {
            return null;
        }

        public bool IsBypassed(Uri host)
        {
            return true;
        }

        /// <summary>
        /// Unlike the proxy instance, this auto-property is not guarded by _locker.
        /// </summary>
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// String representation of the proxy
        /// </summary>
        public override string ToString()
        {
            return null;
        }

    }
}
