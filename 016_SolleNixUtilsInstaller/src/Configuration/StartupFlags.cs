/*
 * Keeps the command-line arguments in a static list and answers flag queries against it by exact,
 * case-sensitive match. Initialize copies the arguments and reads an optional culture=name
 * argument. Before it runs the list is empty, so every flag reads false, except that Quiet can
 * still be true from the system-process check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace SolleNix.Utils.Installer.Configuration
{
    public static class StartupFlags
    {
        #region Constants

        private const string UPGRADE_ARG = "-burn.related.upgrade";
        internal const string QUIET_ARG = "-quiet";
        private const string REINSTALL_ARG = "-rnstl";
        private const string INSTALLATION_CULTURE_ARG = "culture";
        private const string BURN_PIPE_COMMUNICATION_ID = "BurnPipe.";

        #endregion

        #region Public static methods

        public static void Initialize(string[] args)
        {
            if (args == null)
            {
                Logger.Info("args is null or empty, return.");
                return;
            }

            // A null array keeps the earlier list; otherwise the list is replaced, not appended
            // to.
            m_Args = new List<string>(args);

            SetLocaleFromArgs();

            Logger.Info("Startup parameters: {0}", string.Join(" ", args));
        }

        #endregion

        #region Private static methods

        private static void SetLocaleFromArgs()
        {
            if (m_Args == null)
                return;

            foreach (var arg in m_Args)
            {
                if (arg.StartsWith(INSTALLATION_CULTURE_ARG))
                {
                    Logger.Info("Try to set culture from args.");

                    // For culture=de-DE the value is de-DE, and with culture=a=b only a is used;
                    // an argument without an equals sign ends the whole scan, so later arguments
                    // are not looked at.
                    var vals = arg.Split(new[] { '=' });
                    if (vals.Length == 1)
                    {
                        return;
                    }

                    var cultureStr = vals[1];

                    Logger.Info("Culture value is: {0}.", cultureStr);

                    // If several culture arguments appear, the last one wins; an unknown name
                    // makes the CultureInfo constructor throw, and nothing here catches it.
                    InstallationCulture = new CultureInfo(cultureStr);
                }

                if (arg.Contains(BURN_PIPE_COMMUNICATION_ID))
                {
                    Logger.Info("This is child process from another installer.");
                }
            }
        }

        #endregion

        #region Public static properties
        
        /// <summary>
        /// Returns a new array on each call, so changing it does not touch the stored list.
        /// </summary>
        public static string[] RawArgs => m_Args.ToArray();

        public static bool Upgrade => m_Args.Contains(UPGRADE_ARG);

        public static bool Quiet => m_Args.Contains(QUIET_ARG) || ProcessUtils.CheckIsCurrentProcessRunFromSystem();

        public static bool Reinstall => m_Args.Contains(REINSTALL_ARG);

        public static CultureInfo InstallationCulture { get; private set; }

        #endregion

        #region Service fields

        static List<string> m_Args = new List<string>();

        #endregion
    }
}
