/*
 * Wraps one process-wide IWebProxy behind a single shared instance. Code that holds Instance keeps
 * following whatever proxy is later assigned through Proxy. The static constructor starts with the
 * system proxy. GetProxy, IsBypassed and the Credentials getter read the static field at each call
 * and forward to it.
 */
namespace Sollenix.Commons.Network
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// GlobalProxy class wrapper implement IWebProxy and store global proxy as static field
    /// </summary>
    public class GlobalProxy : IWebProxy 
    {
        private static readonly object lockObject;

        private static IWebProxy proxy;

        private static readonly GlobalProxy instance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static GlobalProxy()
        {
            instance = new GlobalProxy();
            lockObject = new object();
            proxy = WebRequest.GetSystemWebProxy();
        }
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        private GlobalProxy()
        {
        }

        public static IWebProxy Instance 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return instance;
            }
        }

        public static IWebProxy Proxy 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only later calls see the new proxy. A null value makes later GetProxy,
                // IsBypassed and Credentials calls throw NullReferenceException.
                lock (lockObject)
                {
                    proxy = value;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Uri GetProxy(Uri destination)
        {
            // The static field is read at call time, so a replacement set through Proxy takes
            // effect from the next call onward.
            return proxy.GetProxy(destination);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBypassed(Uri host)
        {
            return proxy.IsBypassed(host);
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public ICredentials Credentials 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return proxy.Credentials;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
    }
}
