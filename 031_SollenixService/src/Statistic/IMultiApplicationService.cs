using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.Service.Statistic
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    /// <summary>
    /// MultiApplicationService interface.
    /// </summary>
    public interface IMultiApplicationService
    {
        /// <summary>
        /// Gets appropriate multi app, if multi app is not created - creates it. (Multi application consists from several applications)
        /// </summary>
        MultiApplication GetAppropriateMultiApp(Application application);

        /// <summary>
        /// Gets multiapp, that has appropriate application with specified uid.
        /// </summary>
        MultiApplication GetMultiApp(string uid);
    }
}
