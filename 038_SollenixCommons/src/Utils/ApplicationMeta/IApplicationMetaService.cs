using System;
using System.Collections.Generic;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Commons.Utils.ApplicationMeta
{
    using Application = Sollenix.Global.Model.Protobuf.Application;

    /// <summary>
    /// Interface for ApplicationMetaService. ApplicationMetaService is used for getting additional information about
    /// Protobuf.Application model.
    /// </summary>
    public interface IApplicationMetaService
    {
        /// <summary>
        /// Update application meta
        /// </summary>
        /// <param name="applications">Collection of applications for getting info from meta</param>
        /// <exception cref="ArgumentNullException">Thrown when param applications is null</exception>
        void UpdateAppMeta(IEnumerable<Application> applications);

        /// <summary>
        /// Update application meta
        /// </summary>
        /// <param name="application">Application for getting info from meta</param>
        /// <exception cref="ArgumentNullException">Thrown when param application is null</exception>
        void UpdateAppMeta(Application application);
    }
}
