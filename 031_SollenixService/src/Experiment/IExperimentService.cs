/*
 * Contract that supplies experiment request parameters and processes a status response together
 * with the new and current license.
 */
#region

using Sollenix.Global.Backend.Dto;
using Sollenix.Global.Model.License;

#endregion

namespace Sollenix.Service.Experiment
{    
    public interface IExperimentService
    {
        string[] GetExperimentRequestParameters();
        void ProcessLicenseResponse(ApplicationStatusDto response, LicenseInfo newLicense, LicenseInfo currentLicense);
    }
}
