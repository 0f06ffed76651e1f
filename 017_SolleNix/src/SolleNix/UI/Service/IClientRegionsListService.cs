/*
 * Disposable holder of a settable RegionalFiltersList with a method to update it.
 */
using System;
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    public interface IClientRegionsListService : IDisposable
    {
        RegionalFiltersList RegionsList { get; set; }

        void UpdateRegionsList();
    }
}
