namespace Sollenix.Commons.Windows
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The service helpers of SolleNix.Utils.Windows, with the check over a list of services the
    /// WFP mode check makes.
    /// </summary>
    public abstract class ServiceUtils : SolleNix.Utils.Windows.ServiceUtils
    {
        /// <summary>
        /// True when any of the named services is installed.
        /// </summary>
        public static bool CheckIsServiceExist(IEnumerable<string> serviceNames)
        {
            return serviceNames.Any(CheckIsServiceExist);
        }
    }
}
