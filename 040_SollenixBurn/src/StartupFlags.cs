/*
 * Keeps the process's command-line arguments in a static list and exposes flags read from it.
 * Initialize must run first: it stores the logger, copies the arguments and applies any culture
 * argument. The Upgrade, Quiet and Reinstall properties test for exact whole-argument matches, so
 * a differently cased or prefixed flag counts as absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sollenix.Burn.Commons;

namespace Sollenix.Burn
{
    public static class StartupFlags
    {
        private static List<string> m_Args = new List<string>();

        #region Consts

        private const string UPGRADE_ARG = "-burn.related.upgrade";

        private const string QUIET_ARG = "-quiet";

        private const string REINSTALL_ARG = "-rnstl";

        private const string INSTALLATION_CULTURE_ARG = "culture";

        private const string BURN_PIPE_COMMUNICATION_ID = "BurnPipe.";

        #endregion

        #region Fields

        private static Logger m_Logger;

        #endregion


        public static void Initialize(string[] args, Logger logger)
        {
            m_Logger = logger;

            // With null args the list keeps its earlier contents, empty by default, and no culture
            // is set.
            if (args == null)
            {
                m_Logger.Message("args is null or empty, return.");
                return;
            }
            m_Args = new List<string>(args);

            SetLocaleFromArgs();
            
            m_Logger.Message("Startup parameters: {0}", string.Join(" ", args));
        }

        private static void SetLocaleFromArgs()
        {
            if (m_Args == null)
            {
                return;
            }
            
            foreach (var item in m_Args)
            {
                // For example, culture=de-DE yields de-DE; a later culture argument overrides an
                // earlier one, and an unknown name makes the CultureInfo constructor throw out of
                // Initialize.
                if(item.StartsWith(INSTALLATION_CULTURE_ARG))
                {
                    m_Logger.Message("Try to set culture from args.");

                    var culture = item.Split('=');

                    if(culture.Length == 1)
                    {
                        // A culture argument without an equals sign ends the whole loop, so the
                        // remaining arguments are not checked.
                        return;
                    }

                    var cultureValue = culture[1];

                    m_Logger.Message("Culture value is: {0}.", cultureValue);

                    InstallationCulture = new CultureInfo(cultureValue);
                }
                
                if (item.Contains(BURN_PIPE_COMMUNICATION_ID))
                {
                    m_Logger.Message("This is child process from another installer.");
                }
            }
        }

        #region Public properties
        
        public static string[] RawArgs
        {
            // ToArray returns a new array on every call, so callers cannot change the stored list
            // through it.
            get { return m_Args.ToArray(); }
        }

        public static bool Upgrade
        {
            get { return m_Args.Contains(UPGRADE_ARG); }
        }

        public static bool Quiet
        {
            // Also true when ProcessUtils.CheckIsCurrentProcessRunFromSystem reports true, even
            // without the quiet argument.
            get { return m_Args.Contains(QUIET_ARG) || Sollenix.Burn.Commons.ProcessUtils.CheckIsCurrentProcessRunFromSystem(); }
        }

        public static bool Reinstall
        {
            get { return m_Args.Contains(REINSTALL_ARG); }
        }

        public static CultureInfo InstallationCulture { get; private set; }


        #endregion
    }
}
