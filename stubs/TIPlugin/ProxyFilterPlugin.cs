// Stand-in for the gateway SDK's proxy-filter base class (TIPlugin.ProxyFilterPlugin); see TIServicePlugin.cs.
// The public On* methods are the gateway's side: it calls them for each request and response it proxies.
using TrafInsp;

namespace TIPlugin
{
    public abstract class ProxyFilterPlugin : TIServicePlugin
    {
        public virtual void SupportHandler(ref bool requestAll, ref bool requestUser, ref bool response, ref bool responseData, ref bool responseCache, ref bool clearHandler) { }

        protected virtual void RequestUserHandler(IProxySess proxySess, HTTPRequest request, ref bool dataRequest, ref bool clearRequest) { }

        protected virtual void ResponseHeaderHandler(IProxySess proxySess, HTTPRequest request, HTTPResponse response, ref bool dataRequest, ref bool clearRequest) { }

        protected virtual void ResponseDataHandler(IProxySess proxySess, HTTPRequest request, HTTPResponse response, IPluginDataBuffer messageBody, ref bool clearRequest) { }

        protected virtual void ResponseCacheHandler(IProxySess proxySess, HTTPRequest request, HTTPResponse response, IPluginDataBuffer messageBody, ref bool clearRequest) { }

        /// <summary>The gateway hands a user's request to the plug-in; returns the plug-in's data-request flag.</summary>
        public bool OnRequestUser(IProxySess proxySess, HTTPRequest request)
        {
            bool dataRequest = false, clearRequest = false;
            RequestUserHandler(proxySess, request, ref dataRequest, ref clearRequest);
            return dataRequest;
        }

        /// <summary>The gateway hands a response's headers; returns whether the plug-in wants the body.</summary>
        public bool OnResponseHeader(IProxySess proxySess, HTTPRequest request, HTTPResponse response)
        {
            bool dataRequest = false, clearRequest = false;
            ResponseHeaderHandler(proxySess, request, response, ref dataRequest, ref clearRequest);
            return dataRequest;
        }

        /// <summary>The gateway hands a response body, which the plug-in may rewrite in place.</summary>
        public void OnResponseData(IProxySess proxySess, HTTPRequest request, HTTPResponse response, IPluginDataBuffer messageBody)
        {
            bool clearRequest = false;
            ResponseDataHandler(proxySess, request, response, messageBody, ref clearRequest);
        }
    }
}
