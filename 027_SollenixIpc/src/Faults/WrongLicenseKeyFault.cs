/*
 * Fault detail for wrong license keys. It adds the ApplicationKeyStatus taken from a
 * WrongLicenseKeyException to the standard exception details.
 */
namespace Sollenix.Ipc.Faults
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using Sollenix.Commons.Model.License;
    using Sollenix.Commons.Exceptions;
    using SolleNix.Utils.Base.Logging;

    [DataContract]
    public class WrongLicenseKeyFault : ExceptionDetail
    {
        [DataMember]
        public ApplicationKeyStatus ApplicationKeyStatus { get; set; }

        public WrongLicenseKeyFault(Exception exception)
            : base(exception)
        {
            // The constructor accepts any Exception, so the type is checked before the status is
            // read.
            var wrongLicenseKeyException = exception as WrongLicenseKeyException;

            if (wrongLicenseKeyException == null)
            {
                Logger.Warn("WrongLicenseKeyFault should be created only from WrongLicenseKeyException. Actual: {0}", exception.GetType().Name);
                // On a different exception type only a warning is logged, and ApplicationKeyStatus
                // keeps its default value.
                return;
            }

            this.ApplicationKeyStatus = wrongLicenseKeyException.ApplicationKeyStatus;
        }
    }
}
