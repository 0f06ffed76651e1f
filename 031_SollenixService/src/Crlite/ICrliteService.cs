using Sollenix.Core.Api.CRLite;
using Sollenix.Service.Common;

namespace Sollenix.Service.Crlite
{
    /// <summary>
    /// Keeps the CRLite data up to date (written for the build: registered and used, declared nowhere)
    /// </summary>
    public interface ICrliteService : IBaseMaintainerService<ICRLiteHttpRequestCallback>
    {
    }
}
