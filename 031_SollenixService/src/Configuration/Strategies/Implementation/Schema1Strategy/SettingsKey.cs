using System.Collections.Generic;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy
{
    /// <summary>
    /// Keys for setup URL configuration.
    /// </summary>
    public class SettingsKey : SettingsKeyBase
    {

        /// <summary>
        /// List of import parameters.
        /// </summary>
        public static readonly List<string> IMPORT_PARAMETERS = new List<string>(SHARED_IMPORT_PARAMETERS);
    }
}
