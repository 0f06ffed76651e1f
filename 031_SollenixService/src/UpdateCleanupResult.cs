namespace Sollenix.Service
{
    /// <summary>
    /// Result of clean up process after app was updated
    /// </summary>
    public class UpdateCleanupResult
    {
        /// <summary>
        /// Defaults to false, so a result created without setting it reports every script as
        /// migrated.
        /// </summary>
        bool _notAllScriptsMigrated;

        /// <summary>
        /// If true, not all user scripts were migrated successfully.
        /// </summary>
        public bool NotAllScriptsMigrated
        {
            get { return _notAllScriptsMigrated; }
            set { _notAllScriptsMigrated = value; }
        }
    }
}
