namespace SolleNix.Utils.Base.Utils
{
    using System;
    using System.Windows;
    using System.Diagnostics;
    using System.Globalization;
    using System.Net;
    using System.Reflection;
    using System.Threading;

    using SolleNix.Utils.Base.DateTimeProviders;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Threading;

    using Microsoft.Win32;

    using Timer = System.Threading.Timer;

    /// <summary>
    /// Class contains methods with workarounds
    /// </summary>
    public static class WorkaroundUtils
    {
        /// <summary>
        /// Contains aguardsvc (SolleNixClient ApplicationName) pipe timeout, in ms. This timeout is used in OpenPipe.
        /// </summary>
        private const Int32 SOLLENIX_SERVICES_PIPE_TIMEOUT = 120000;

        /// <summary>
        /// Contains default timeout for CRL retrieval in milliseconds
        /// Windows 10 is 15000 = D0498079, www.virustotal.com, certificate verification took 22 s (download CRL from www.startcom.org)
        /// Windows 8 is 15000
        /// Windows Vista is 15000
        /// Windows XP is 100
        /// </summary>
        private const Int32 CHAIN_URL_RETRIEVAL_TIMEOUT_MILLISECONDS = 200;

        /// <summary>
        /// Contains default CRL retrieval timeout in milliseconds at which revocation (a CRL download) has been explicitly enabled by
        /// <see cref="System.Security.Cryptography.X509Certificates.X509RevocationFlag"/> (for example, ExcludeRoot or EntireChain): D0498079, www.virustotal.com, certificate verification took 22 s (download CRL from www.startcom.org)
        /// Windows 10 is 500
        /// Windows 8 is 500
        /// Windows Vista is 500
        /// Windows XP is 100
        /// </summary>
        private const Int32 CHAIN_REV_ACCUMULATIVE_URL_RETRIEVAL_TIMEOUT_MILLISECONDS = 500;

        /// <summary> Time of the last working set resize. </summary>
        private static DateTime m_LastResizeWorkingSet;

        /// <summary> Timer for resizing working set. </summary>
        private static Timer m_Timer;

        /// <summary>
        /// Registry stores for CertDllCreateCertificateChainEngine custom values to cache entries for 40 second.
        /// https://support.microsoft.com/en-us/kb/2677070
        /// Microsoft suggests this workaround for all clients that have limited access to the Internet.
        /// 
        /// Mitigated: AG-18614
        /// </summary>
        private const string CERT_DLL_CREATE_CERTIFICATE_CHAIN_ENGINE_CONFIG_REG_KEY =
            @"SOFTWARE\Microsoft\Cryptography\OID\EncodingType 0\CertDllCreateCertificateChainEngine\Config";

        private const string CERT_DLL_CREATE_CERTIFICATE_CHAIN_ENGINE_CONFIG_REG_KEY_64 =
            @"SOFTWARE\WOW6432Node\Microsoft\Cryptography\OID\EncodingType 0\CertDllCreateCertificateChainEngine\Config";

        /// <summary>
        /// English culture for search verbs in other cultures to search app in any cultures on Verb 'Open'
        /// </summary>
        private const string ENGLISH_CULTURE_CODE = "he-IL";

        /// <summary>
        /// Hebtews culture for search verbs in other cultures to search app in any cultures on Verb 'Open'
        /// </summary>
        private const string HEBREW_CULTURE_CODE = "en-US";

        /// <summary>
        /// Work mark for hebrew culture to search verbs in other cultures
        /// </summary>
        private const string HEBREW_CALENDAR_WORK_MARK = "Hebrew";

        #region Public methods

        /// <summary>
        /// Applies the system workarounds in the background
        /// </summary>
        public static void ApplySystemWorkaroundsAsync()
        {
            // Runs on a pool thread so the registry writes below do not delay the caller; failures
            // are logged inside each step rather than raised here.
            FastThreadPool.SubmitTask(new Action(ApplySystemWorkaround));
        }

        /// <summary>
        /// Sets the property named HandleDispatcherRequestProcessingFailure to 1
        /// </summary>
        public static void SetHandleDispatcherRequestProcessingFailure()
        {
            try
            {
                // Looked up by reflection because the property is missing on framework builds that
                // predate it; a null result means the running framework does not offer it.
                PropertyInfo handleDispatcherRequestProcessingFailureInfo = typeof(BaseCompatibilityPreferences).GetProperty(
                    "HandleDispatcherRequestProcessingFailure",
                    BindingFlags.Static | BindingFlags.Public);

                if (handleDispatcherRequestProcessingFailureInfo == null)
                {
                    Logger.Info("Cannot set HandleDispatcherRequestProcessingFailure");
                    return;
                }

                // Null target because the property is static. The value 1 is boxed as an Int32, so
                // SetValue throws if the property has another type, and the catch below logs it.
                handleDispatcherRequestProcessingFailureInfo.SetValue(null, 1);
            }
            catch (Exception e)
            {
                Logger.QuietWarn(e, "Cannot set HandleDispatcherRequestProcessingFailure");
            }
        }

        #endregion

        #region Private methods

        private static void ApplySystemWorkaround()
        {
            // The CRL timeouts are written before the pipe timeout. Each step catches its own
            // errors, so a failure in the first never stops the second.
            DecreaseClrRetrievalSignatureCheckRegistry();
            IncreaseServicesPipeTimeout();
        }

        /// <summary>
        /// Schedules the working set resize job
        /// </summary>
        public static void ScheduleWorkingSetResize()
        {
            // Only the first call creates the timer. Repeated calls keep the existing schedule
            // instead of stacking timers.
            if (m_Timer != null)
            {
                return;
            }

            Logger.Verbose("Schedule working set job");
            m_Timer = new Timer(ResizeWorkingSet);
            // The first tick comes after 60 seconds and then every 60 seconds. The timer field
            // keeps the callback from being collected.
            m_Timer.Change(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// Code to add TLS 1.1 and 1.2 support to System.Net.ServicePointManager.SecurityProtocol.
        /// </summary>
        public static void SetSecurityProtocol()
        {
            try
            {
                // OR-ing keeps whatever protocols are already enabled and adds TLS 1.1 and 1.2. On
                // runtimes without these enum values the setter throws, and the catch only logs
                // the error.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch (Exception e)
            {
                Logger.Verbose("Setting security protocol failed with an error {0}. Current .Net version is {1}", e, WindowsTools.DotNetVersion);
            }
        }
        #endregion

        #region Work to decrease CRL retrieval timeout

        /// <summary>
        /// Automatically resizing memory usage items
        /// </summary>
        /// <param name="timerObject"> The timer object parameter </param>
        private static void ResizeWorkingSet(object timerObject)
        {
            try
            {
                // Setting MaxWorkingSet on other processes needs elevated rights, so the whole
                // pass is skipped when not elevated.
                if (!WindowsTools.IsElevated)
                {
                    // if statement just to be safe
                    Logger.Verbose("Cannot resize working set, process is not elevated");
                    return;
                }

                // Whole megabytes, truncated: for example 83,886,079 bytes gives 79, which counts
                // as under the 80 MB threshold.
                long workingSetInMegabytes = Process.GetCurrentProcess().WorkingSet64 / 1024 / 1024;
                Logger.Verbose("Current process working set is {0} Mb", workingSetInMegabytes);
                if (workingSetInMegabytes < 80)
                {
                    // Below 80 MB a resize only runs within 2 minutes of the last one. The field
                    // starts at DateTime.MinValue, so the first small-memory tick always returns
                    // here, and a single large-memory tick then triggers trimming for the next
                    // couple of minutes.
                    if (DateTimeUtils.Now.Subtract(m_LastResizeWorkingSet) > TimeSpan.FromMinutes(2))
                    {
                        Logger.Verbose("No need in resizing working set now");
                        return;
                    }
                }

                // The time is stamped before trimming, so a failure partway through still counts
                // as a resize.
                m_LastResizeWorkingSet = DateTimeUtils.Now;
                ResizeWorkingSet(Process.GetCurrentProcess());
                // Every process with this exact name is trimmed, which can include the current one
                // a second time. One failing process stops the loop through the outer catch.
                Process[] processes = Process.GetProcessesByName("Sollenix");
                if (processes.Length == 0)
                {
                    return;
                }

                foreach (Process process in processes)
                {
                    ResizeWorkingSet(process);
                }
            }
            catch (Exception e)
            {
                Logger.Verbose("Cannot resize working set: {0}", e);
            }
        }

        /// <summary>
        /// Increases SolleNix services pipe timeout.
        /// </summary>
        private static void IncreaseServicesPipeTimeout()
        {
            Logger.Verbose("Try to increase system ServicesPipeTimeout.");
            try
            {
                string systemRegKey =
                    string.Format(@"{0}\{1}\{2}", @"SYSTEM", @"CurrentControlSet", @"Control");
                string servicesPipeTimeoutKey = "ServicesPipeTimeout";
                // The key is opened writable, which needs admin rights. Without them an exception
                // is thrown, and the catch below logs it.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(systemRegKey, true);
                if (key == null)
                {
                    throw new InvalidOperationException("Can't get access to registry key.");
                }

                // Stored as a DWORD of 120000 ms (2 minutes). The service control manager reads
                // this value at startup, so it only takes effect after a reboot.
                key.SetValue(servicesPipeTimeoutKey, SOLLENIX_SERVICES_PIPE_TIMEOUT, RegistryValueKind.DWord);
                Logger.Verbose("Service pipe timeout increased.");
            }
            catch (Exception ex)
            {
                Logger.Error("Error on IncreaseServicesPipeTimeout {0}", new object[] { ex });
            }
        }

        /// <summary>
        /// Method to decrease CLR retrieval signature check & workaround for D0498079 - www.virustotal.com infinity certificate verification check
        /// </summary>
        private static void DecreaseClrRetrievalSignatureCheckRegistry()
        {
            Logger.Verbose("Try to decrease CRL retrieval registry settings.");
            try
            {
                DecreaseClrRetrievalSignatureCheckRegistry(CERT_DLL_CREATE_CERTIFICATE_CHAIN_ENGINE_CONFIG_REG_KEY);

                // On 64-bit Windows, 32-bit processes read the WOW6432Node view, so both views are
                // written to keep them consistent.
                if (!WindowsTools.IsX86System)
                {
                    DecreaseClrRetrievalSignatureCheckRegistry(CERT_DLL_CREATE_CERTIFICATE_CHAIN_ENGINE_CONFIG_REG_KEY_64);
                }

                Logger.Verbose("Clr retrieval signature check decreased.");
            }
            catch (Exception ex)
            {
                Logger.Error("Error on Decrease CLR Retrieval Registry {0}", new object[] { ex });
            }
        }

        /// <summary>
        /// Method to decrease CLR retrieval signature check & workaround for D0498079 - www.virustotal.com infinity certificate verification check
        /// </summary>
        private static void DecreaseClrRetrievalSignatureCheckRegistry(string certDllCreateCertificateChainEngineConfigSubKey)
        {
            Logger.Verbose("Decrease clr retrieval signature check registry for {0} sub-key", certDllCreateCertificateChainEngineConfigSubKey);

            RegistryKey parseChainConfigKey = Registry.LocalMachine.OpenSubKey(certDllCreateCertificateChainEngineConfigSubKey, true);
            // The key is never created. A missing Config key leaves the system defaults untouched.
            if (parseChainConfigKey == null)
            {
                Logger.Verbose("Configuration {0} does not exist, change config not performed.", certDllCreateCertificateChainEngineConfigSubKey);
                return;
            }

            // These are lowered to 200 ms per URL and 500 ms in total, so a CRL download that
            // cannot be reached fails quickly instead of stalling certificate checks for many
            // seconds.
            parseChainConfigKey.SetValue("ChainUrlRetrievalTimeoutMilliseconds", CHAIN_URL_RETRIEVAL_TIMEOUT_MILLISECONDS, RegistryValueKind.DWord);
            parseChainConfigKey.SetValue("ChainRevAccumulativeUrlRetrievalTimeoutMilliseconds", CHAIN_REV_ACCUMULATIVE_URL_RETRIEVAL_TIMEOUT_MILLISECONDS, RegistryValueKind.DWord);

            Logger.Verbose("Clr retrieval signature check decreased.");
        }

        /// <summary>
        /// Resize working set by process in param list if needed
        /// </summary>
        /// <param name="process"> Process for resize its working set </param>
        private static void ResizeWorkingSet(Process process)
        {
            // 20 * 1024 * 1024 bytes.
            const long workingSet20Mb = 20971520;

            Logger.Verbose("Resizing working set for process {0}", process.ProcessName);
            // Setting a maximum below the current working set makes Windows trim pages out of
            // memory. Only the limit is changed here; the process is not restarted.
            process.MaxWorkingSet = (IntPtr)workingSet20Mb;
            Logger.Verbose("Process {0} working set has been resized", process.ProcessName);
        }

        #endregion

        #region Work with secondary shell

        private const char TILDE_CHAR = '~';
        private const char TILDE_OPERATOR_CHAR = '∼';

        /// <summary>
        /// Replaces string with tilde to string with tilde operator
        /// </summary>
        /// <param name="originalStringWithTilde"> String for replace </param>
        /// <returns> Changed string </returns>
        public static string ReplaceTildeWithTildeOperator(string originalStringWithTilde)
        {
            // Null and empty strings are returned as they are instead of throwing.
            if (string.IsNullOrEmpty(originalStringWithTilde))
            {
                return originalStringWithTilde;
            }

            // Every ASCII tilde becomes the visually similar U+223C, so the text no longer
            // contains '~' itself.
            return originalStringWithTilde.Replace(TILDE_CHAR, TILDE_OPERATOR_CHAR);
        }

        /// <summary>
        /// This method created to workaround problem with 'args' in Arguments
        /// https://msdn.microsoft.com/en-us/library/system.globalization.cultureinfo.calendar%28v=vs.110%29.aspx
        /// </summary>
        /// <returns> Culture info depends on work mark in current calendar name </returns>
        public static CultureInfo GetAppropriateCultureInfoForCurrentCalendar()
        {
            try
            {
                var context = new CultureInfo(ENGLISH_CULTURE_CODE);
                // The check uses the calendar's type name (for example
                // "System.Globalization.HebrewCalendar"), so any calendar whose type name contains
                // "Hebrew" matches.
                if (CultureInfo.CurrentCulture.Calendar.ToString().Contains(HEBREW_CALENDAR_WORK_MARK))
                {
                    context = new CultureInfo(HEBREW_CULTURE_CODE);
                }

                return context;
            }
            catch (Exception)
            {
                // If the culture cannot be created or read, this falls back to the first culture
                // code.
                return new CultureInfo(ENGLISH_CULTURE_CODE);
            }
        }

        #endregion
    }
}
