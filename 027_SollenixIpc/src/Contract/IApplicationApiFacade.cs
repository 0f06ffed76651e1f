using System.ServiceModel;

namespace Sollenix.Ipc.Contract
{
    /// <summary>
    /// The common base of the UI and host facades. Each facade declares its own GetApplicationId and
    /// GetLicenseInfo (ApplicationApiServerWithWrappedExceptions implements them once per facade).
    /// </summary>
    [NetDataContractFormat]
    [ServiceContract]
    public interface IApplicationApiFacade
    {
    }
}
