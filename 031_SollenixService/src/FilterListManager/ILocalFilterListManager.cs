using System;

namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// Local filter list manager interface
    /// </summary>
    public interface ILocalFilterListManager : SolleNix.FilterListManager.IFilterListManager
    {
        /// <summary>
        /// Describles an action that occures when integrity check of filter list fails
        /// </summary>
        event Action IntegrityCheckFailed;
    }
}
