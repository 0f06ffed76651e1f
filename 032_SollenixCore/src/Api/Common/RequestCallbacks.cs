using Sollenix.Core.Api.Common;

namespace Sollenix.Core.Api.Safebrowsing
{
    /// <summary>The HTTP requests the safebrowsing maintainer makes through the application.</summary>
    public interface ISafebrowsingRequestCallback : IHttpRequestCallback
    {
    }
}

namespace Sollenix.Core.Api.CRLite
{
    /// <summary>The HTTP requests the CRLite maintainer makes through the application.</summary>
    public interface ICRLiteHttpRequestCallback : IHttpRequestCallback
    {
    }
}
