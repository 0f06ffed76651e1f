/*
 * Reports a failed installation to a Sentry service through the SharpRaven client.
 * HandledException builds a CrashInfo whose message and fingerprint carry the operation tracker's
 * exit code. AddCrashAttributes fills it with machine details, the tails of the Burn and MSI logs
 * and a process list, and SendCrashInfo converts it into a packet and sends it. Send failures are
 * logged and rethrown up to HandledException, which returns false for them; a null exception gives
 * null and a completed send gives true. The client created in the constructor is reused for every
 * report.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Sollenix.Burn.Commons;
using SharpRaven;
using SharpRaven.Data;
using SharpRaven.Data.Context;

namespace Sollenix.Burn.Crash
{
    /// <summary>
    /// Sends crash info.
    /// </summary>
    public class CrashReporter
    {
        /// <summary>
        /// Sentry reporting service address.
        /// </summary>
        private const string SENTRY_DSN_URL = "https://YOUR_SENTRY_KEY@sentry.vendor.example/YOUR_PROJECT_ID";

        /// <summary>
        /// Raven client from sharp raven lib.
        /// </summary>
        private readonly ExtendedRavenClient m_ExtendedRavenClient;

        /// <summary>
        /// Log cut size.
        /// </summary>
        private const int MAX_LOG_ITEM_SIZE = 15360;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrashReporter"/> class.
        /// </summary>
        public CrashReporter()
        {
            // The client is created once per reporter, and its capture errors go to the installer
            // log through OnErrorOnCapture.
            m_ExtendedRavenClient = new ExtendedRavenClient(SENTRY_DSN_URL);
            m_ExtendedRavenClient.ErrorOnCapture += OnErrorOnCapture;
        }

        /// <summary>
        /// Processes unhandled exception.
        /// </summary>
        /// <param name="exception">The unhandled exception.</param>
        /// <param name="userMessage">Добавленное пользователем сообщение</param>
        /// <returns>
        /// If exception report was sent successfully return true. If an error occurred return false.
        /// If the exception is null return null.
        /// </returns>
        public bool? HandledException(Exception exception, string userMessage)
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Start handling the exception:\n{0}", exception);
                // Null is rejected before anything is gathered or sent. The nullable result lets
                // callers tell this case apart from a failed send.
                if (exception == null)
                {
                    SollenixBootstrap.Instance.Logger.Message("Handling the exception hasn't been completed successfully, because the exception is null");
                    return null;
                }

                var exitCode = SollenixBootstrap.Instance.OperationTracker.ExitCode;
                // Example: message "Access denied" with exit code 5 gives "Access denied: code 5"
                // and fingerprint ["5"], so reports are grouped by exit code.
                var crashMessage = string.Format("{0}: code {1}", exception.Message, exitCode);
                var crashInfo = new CrashInfo(exception, new[] { exitCode.ToString() }, crashMessage);
                // Attributes must be set before sending, because CreateJsonPacket parses Timestamp
                // and copies the other fields as they are.
                AddCrashAttributes(crashInfo, userMessage);

                SendCrashInfo(crashInfo);
                SollenixBootstrap.Instance.Logger.Message("The crash info has been successfully handled");

                return true;
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("An error has been occured while processing unhandled exception: {0}", ex);
                return false;
            }
        }

        /// <summary>
        /// Sends crash report to crash service.
        /// </summary>
        /// <param name="crashInfo">The crash info.</param>
        private void SendCrashInfo(CrashInfo crashInfo)
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Start sending the crash report");
                if (crashInfo == null)
                {
                    return;
                }

                var jsonPacket = m_ExtendedRavenClient.CreateJsonPacket(crashInfo);

                SollenixBootstrap.Instance.Logger.Message("Sending the crash info {0} to the Sentry service", crashInfo);
                string result = m_ExtendedRavenClient.Capture(jsonPacket);
                // An empty response counts as a failed send, so it throws and reaches the same
                // catch as transport errors.
                if (string.IsNullOrEmpty(result))
                {
                    throw new Exception("Cannot sent the report, because the result is empty");
                }

                SollenixBootstrap.Instance.Logger.Message("The exception has been sent to the report service with the result {0}", result);
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Sending the crash report(s) the exe failed with an error {0}", ex);
                // Rethrown after logging so that HandledException can return false.
                throw;
            }
        }

        /// <summary>
        /// Пишет в лог ошибку неудачной отправки.
        /// </summary>
        /// <param name="ex">Исключение при отправке.</param>
        private void OnErrorOnCapture(Exception ex)
        {
            SollenixBootstrap.Instance.Logger.Message("An error occurred within the process of capturing the crash event: {0}", ex);
        }

        /// <summary>
        /// Прикладывает лог установки Burn.
        /// </summary>
        private string GetBurnLog()
        {
            var res = new StringBuilder();
            try
            {
                // The path comes from the Burn variable WixBundleLog. When that variable is unset
                // or empty, the report gets no Burn section at all.
                var burnLogFileName = SollenixBootstrap.Instance.BurnUtils.GetStringBurnVariable("WixBundleLog");
                if (string.IsNullOrEmpty(burnLogFileName))
                {
                    return string.Empty;
                }

                res.AppendFormat("Burn log file path: {0}", burnLogFileName);
                res.AppendLine();
                var log = GetLatestLog(burnLogFileName);
                res.AppendLine(log);
                res.AppendLine();

                return res.ToString();
            }
            catch (Exception)
            {
                // If reading fails, the path line already written to res is returned after an
                // explanatory line, so the report still shows which file was meant.
                return string.Format("Cannot obtain the full Burn log file, the beginning is {0}{1}", Environment.NewLine, res);
            }
        }

        /// <summary>
        /// Прикладывает лог установки MSI.
        /// </summary>
        private string GetMsiLog()
        {
            var res = new StringBuilder();
            try
            {
                // Works like GetBurnLog but reads WixBundleLog_Main and adds no trailing blank
                // line.
                var msiLogFileName = SollenixBootstrap.Instance.BurnUtils.GetStringBurnVariable("WixBundleLog_Main");
                if (string.IsNullOrEmpty(msiLogFileName))
                {
                    return string.Empty;
                }
                res.AppendFormat("MSI log file path: {0}", msiLogFileName);
                res.AppendLine();
                var log = GetLatestLog(msiLogFileName);
                res.AppendLine(log);
                return res.ToString();
            }
            catch (Exception)
            {
                return string.Format("Cannot obtain the full MSI log file, the beginning is {0}{1}", Environment.NewLine, res);
            }
        }

        /// <summary>
        /// Gets the latest MAX_LOG_ITEM_SIZE bytes or less if the file size is less than MAX_LOG_ITEM_SIZE.
        /// </summary>
        private static string GetLatestLog(string logFilePath)
        {
            string result = string.Empty;
            // FileInfo.Length throws for a missing file. That exception goes to GetBurnLog or
            // GetMsiLog, whose catch returns the partial header.
            FileInfo fileInfo = new FileInfo(logFilePath);
            var fileSize = fileInfo.Length;
            if (fileSize == 0)
            {
                return result;
            }

            // Caps the read at MAX_LOG_ITEM_SIZE. A 4000-byte log is read whole, and a 100000-byte
            // log gives only its last 15360 bytes.
            var logSize = MAX_LOG_ITEM_SIZE >= fileSize ? fileSize : MAX_LOG_ITEM_SIZE;

            // ReadLastBytesFromFile opens the file with ReadWrite sharing, so a log still open for
            // writing can be read. It returns null on read errors.
            result = FileUtils.ReadLastBytesFromFile(logFilePath, (int)logSize);
            return result;
        }

        /// <summary>
        /// Gets the report prefix.
        /// </summary>
        private string GetReportPrefix()
        {
            var res = new StringBuilder();
            // Builds a plain-text header with one fact per line. The antivirus lookup catches its
            // own errors and yields Error instead of throwing.
            res.AppendLine("BURN_BUILD=902");
            res.AppendLine("OS: " + Environment.OSVersion.VersionString);
            res.AppendLine(Environment.Is64BitOperatingSystem ? "x64 Operating System" : "x86 Operating System");
            res.AppendLine("System directory: " + Environment.SystemDirectory);
            res.AppendLine("User domain name: " + Environment.UserDomainName);
            res.AppendLine("AV software: " + AntivirusUtils.GetUserAntivirusName());
            return res.ToString();
        }

        /// <summary>
        /// Gets the active processes.
        /// </summary>
        private string GetActiveProcesses()
        {
            try
            {
                StringBuilder res = new StringBuilder();
                var processes = Process.GetProcesses();
                int i = 0;
                foreach (var process in processes)
                {
                    // The counter advances before the access check, so skipped processes leave
                    // gaps: if the second process cannot be inspected, the list shows 1 and then
                    // 3.
                    i++;
                    string processName;
                    string fileName;

                    try
                    {
                        processName = process.ProcessName;
                        // MainModule can throw for processes this one may not inspect. Such
                        // processes are skipped rather than failing the whole list.
                        fileName = process.MainModule.FileName;

                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    res.AppendLine(string.Format("{0}. Process {1}, file {2}", i, processName, fileName));
                }

                return res.ToString();
            }
            catch (Exception ex)
            {
                // If processes cannot be enumerated at all, the section is empty and the report
                // still goes out.
                SollenixBootstrap.Instance.Logger.Message("Can't get active processes list, error {0}", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Add crash attributes which will be send to Sentry
        /// </summary>
        /// <param name="crashInfo">Crash info object.</param>
        /// <param name="userMessage">Добавленное юзером сообщение которое планируется отправить вместе с краш репортом</param>
        private void AddCrashAttributes(CrashInfo crashInfo, string userMessage)
        {
            

            // Runtime.Create may return null, and then the placeholder text goes into the
            // dot_net_version tag.
            var dotNetRuntime = Runtime.Create();
            var dotNetRuntimeVersion = "The runtime version is unrecognized";
            if (dotNetRuntime != null)
            {
                dotNetRuntimeVersion = dotNetRuntime.RawDescription;
            }

            // A freshly generated GUID in "N" format (32 hex digits, no dashes) is passed as the
            // fallback value for the registry read of AppId.
            var appId = RegistryUtils.GetValue<string>("HKEY_LOCAL_MACHINE\\SOFTWARE\\Sollenix", "AppId", Guid.NewGuid().ToString("N"));
            var reportPrefix = GetReportPrefix();
            var msiLog = GetMsiLog();
            var activeProcesses = GetActiveProcesses();
            // SDK name and version come from the file version info of the assembly defining
            // RavenClient. They stay empty strings if that assembly is not found.
            var sharpravenAssembly = Assembly.GetAssembly(typeof(RavenClient));
            var sdkName = string.Empty;
            var sdkVersion = string.Empty;
            if (sharpravenAssembly != null)
            {
                var sdkFileVersionInfo = FileVersionInfo.GetVersionInfo(sharpravenAssembly.Location);
                sdkName = sdkFileVersionInfo.FileDescription;
                sdkVersion = sdkFileVersionInfo.FileVersion; 
            }

            var appVersion = SollenixBootstrap.Instance.Engine.VersionVariables["WixBundleVersion"].ToString();
            var burnLog = GetBurnLog();

            crashInfo.EventId = Guid.NewGuid().ToString("N");
            // Format "s" is sortable and carries no time zone, and ExtendedRavenClient parses it
            // back into a DateTime.
            crashInfo.Timestamp = DateTime.UtcNow.ToString("s");
            crashInfo.Platform = "csharp";
            crashInfo.Level = "error";
            crashInfo.ServerName = Environment.MachineName;
            crashInfo.Release = appVersion;
            crashInfo.User = new SentryUser(appId);
            // has_user_message is "yes" only for a non-null, non-empty message. The message
            // itself, possibly null, goes into Extra.
            crashInfo.Tags = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"app_version", appVersion},
                    {"username", Environment.UserName},
                    {"crash_type", "installer"},
                    {"dot_net_version", dotNetRuntimeVersion},
                    {"has_user_message", string.IsNullOrEmpty(userMessage) ? "no" : "yes"}

                };
            crashInfo.Sdk = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"name", sdkName},
                    {"version", sdkVersion}
                };
            // The large text sections travel in Extra. Each log section holds at most
            // MAX_LOG_ITEM_SIZE bytes of log plus its header lines.
            crashInfo.Extra = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"report_prefix", reportPrefix},
                    {"msi_log", msiLog},
                    {"active_processes", activeProcesses},
                    {"burn_log", burnLog},
                    {"user_message", userMessage}
                };
        }
    }
}
