/*
 * Stores the first-run state as the absence of a flag file: no file means first run.
 */
using System.IO;
using SolleNix.Utils.Base.Files;
using Sollenix.Commons.Settings;

namespace Sollenix.UI.Services
{
    public class ApplicationStateService : Sollenix.UI.Service.IApplicationStateService
    {
        /// <inheritdoc/>
        public bool IsApplicationFirstRun
        {
            get 
            { 
                return !File.Exists(Locations.InitializeFlagFile); 
            }
            set
            {
                // Setting true deletes the file to restore first-run state, and setting false
                // creates it, so the next read returns false.
                if (value)
                {
                    FileUtils.DeleteQuietly(Locations.InitializeFlagFile);
                }
                else
                {
                    FileUtils.Touch(Locations.InitializeFlagFile);
                }
            }
        }
    }
}
