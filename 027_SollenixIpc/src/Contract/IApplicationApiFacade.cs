using System.ServiceModel;
using Sollenix.Global.Model.License;

namespace Sollenix.Ipc.Contract
{
    /// <summary>
    /// Operations that both the UI and the browser-extension host call.
    /// </summary>
    [NetDataContractFormat]
    [ServiceContract]
    public interface IApplicationApiFacade
    {
        [OperationContract]
        string GetApplicationId();

        [OperationContract]
        LicenseInfo GetLicenseInfo();
    }
}
