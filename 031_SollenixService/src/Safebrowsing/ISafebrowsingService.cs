using Sollenix.Core.Api.Safebrowsing;
using Sollenix.Service.Common;

namespace Sollenix.Service.Safebrowsing
{
    /// <summary>
    /// Maintains the safebrowsing data (written for the build: registered and used, declared nowhere)
    /// </summary>
    public interface ISafebrowsingService : IBaseMaintainerService<ISafebrowsingRequestCallback>
    {
    }
}
