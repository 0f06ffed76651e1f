/*
 * Fault detail type for userscript download failures; it adds no fields to ExceptionDetail.
 */
namespace Sollenix.Ipc.Faults
{
    using System;
    using System.Runtime.Serialization;

    using System.ServiceModel;

    [DataContract]
    public class UserscriptDownloadFault : ExceptionDetail
    {
        public UserscriptDownloadFault(Exception exception)
            : base(exception)
        {
        }
    }
}
