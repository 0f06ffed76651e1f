using System.Reflection;

namespace Sollenix.ViewModel.InnerDialogs
{
    /// <summary>
    /// Inner dialog that shows service connect in progress
    /// </summary>
    public class ConnectionInProgressViewModel:ViewModelBase
    {
        /// <summary>
        /// Returns the declaring type name, "ConnectionInProgressViewModel", read through
        /// reflection.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return MethodInfo.GetCurrentMethod().DeclaringType.Name;
            }
        }

        public ConnectionInProgressViewModel()
        {
        }
    }
}
