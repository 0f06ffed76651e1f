using System;
using System.IO;

using Sollenix.Commons.Utils;
using Sollenix.Commons.Collections;

using System.Timers;

namespace Sollenix.Network.Filter
{
    using Sollenix.Tools;

    /// <summary>
    /// Class with ssl exceptions
    /// </summary>
    public static class SslExceptions
    {
        #region SSL certificate check exceptions

        /// <summary>
        /// Cache with valid hosts.
        /// </summary>
        private static readonly Cache<string, bool> VALID_HOSTS = new Cache<string, bool>();

        /// <summary>
        /// Cache with hosts with Extended Validation (EV) certificates.
        /// </summary>
        private static readonly Cache<string, bool> EV_HOSTS = new Cache<string, bool>();

        /// <summary>
        /// Temporary cache. We should stop tracking exceptions every 10 minutes.
        /// </summary>
        private static readonly Cache<string, bool> TEMP_HOSTS = new Cache<string, bool>();

        /// <summary>
        /// Static constructor.
        /// </summary>
        static SslExceptions()
        {
            // Temporary exceptions expire in bulk: every 10 minutes the whole set is cleared
            // regardless of when entries were added.
            Timer timer = new Timer()
            {
                Interval = 10 * 60 * 1000, // Once in 10 minutes
                AutoReset = true
            };
            timer.Elapsed += new ElapsedEventHandler((sender, args) =>
            {
                TEMP_HOSTS.Clear();
            });
            timer.Start();
        }

        /// <summary>
        /// Either loads the saved EV exclusion hosts into memory or clears them and deletes the
        /// file; temporary exceptions are reset in both cases.
        /// </summary>
        public static void ReloadEvDb(bool ignoreEvCerts)
        {
            try
            {
                TEMP_HOSTS.Clear();

                if (ignoreEvCerts)
                {
                    if (!File.Exists(DriverInstaller.SslTempEvExclusionsFilePath))
                    {
                        // An empty file is created so later appends from AddEvException have a
                        // file to add to.
                        File.Create(DriverInstaller.SslTempEvExclusionsFilePath).Dispose();
                    }
                    else
                    {
                        string[] hosts = File.ReadAllLines(DriverInstaller.SslTempEvExclusionsFilePath);
                        foreach (var host in hosts)
                        {
                            // Blank lines are skipped so empty keys never enter the EV set.
                            if (!String.IsNullOrWhiteSpace(host))
                            {
                                EV_HOSTS.Add(host, true);
                            }
                        }
                    }
                }
                else
                {
                    EV_HOSTS.Clear();

                    if (File.Exists(DriverInstaller.SslTempEvExclusionsFilePath))
                    {
                        File.Delete(DriverInstaller.SslTempEvExclusionsFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Can't refresh EV exclusions error: {0}", ex);
            }
        }

        /// <summary>
        /// Checks whether specified host is included in valid hosts cache or not.
        /// </summary>
        /// <param name="tlsServerName">TlsServerName</param>
        /// <returns>True if cache contains specified host as valid.</returns>
        public static bool IsValidServer(string tlsServerName)
        {
            return !string.IsNullOrEmpty(tlsServerName) && VALID_HOSTS.ContainsKey(tlsServerName);
        }

        /// <summary>
        /// Tries to add specified host as valid. Host will be ignored if already exists.
        /// </summary>
        /// <param name="tlsServerName">Server name</param>
        public static void AddValidServerName(string tlsServerName)
        {
            if (string.IsNullOrEmpty(tlsServerName) || VALID_HOSTS.ContainsKey(tlsServerName))
                return;

            VALID_HOSTS.Add(tlsServerName, true);
        }

        /// <summary>
        /// Checks whether specified host has Extended Validation (EV) certificate or not.
        /// </summary>
        /// <param name="tlsServerName">TlsServerName</param>
        /// <returns>True if host has EV certificate.</returns>
        public static bool IsEvServer(string tlsServerName)
        {
            return !string.IsNullOrEmpty(tlsServerName) && EV_HOSTS.ContainsKey(tlsServerName);
        }

        /// <summary>
        /// Checks whether specified host is included in exceptions cache or not.
        /// </summary>
        /// <param name="processName">Process name</param>
        /// <param name="tlsServerName">Server name</param>
        /// <returns>True if cache contains specified host as exception.</returns>
        public static bool IsExceptionServer(string processName, string tlsServerName)
        {
            var serverId = GetServerId(processName, tlsServerName);
            // Keys combine process and server, so an exception for one process does not apply to
            // another talking to the same host.
            var hasException = !String.IsNullOrEmpty(tlsServerName) && TEMP_HOSTS.ContainsKey(serverId);
            if (!hasException)
            {
                return false;
            }
            
            // Called only for its side effect on the cache; the result is not used.
            TEMP_HOSTS.TryGetValue(serverId);
            Logger.Verbose("Update SslException {0}", serverId);
            return true;
        }

        /// <summary>
        /// Tries to add specified connection to ssl exceptions. Connection will be ignored if already exists in the cache.
        /// </summary>
        /// <param name="connection">Connection</param>
        public static void AddSslException(Connection connection)
        {
            // Connections without a TLS server name are never exempted.
            if (String.IsNullOrEmpty(connection.SslProperties.TlsServerName) || TEMP_HOSTS == null)
            {
                return;
            }

            var serverId = GetServerId(connection.ProcessName, connection.SslProperties.TlsServerName);

            if (TEMP_HOSTS.TryGetValue(serverId))
            {
                return;
            }

            TEMP_HOSTS.Add(serverId, true);
            Logger.Info("{0} Add SslException {1}", connection, serverId);
        }
        
        /// <summary>
        /// Tries to add specified host as exception. Host will be ignored if already exists in the cache.
        /// </summary>
        /// <param name="tlsServerName">Server name</param>
        /// <param name="connectionDescription">Connection Id</param>
        public static void AddEvException(string tlsServerName, string connectionDescription)
        {
            if (String.IsNullOrEmpty(tlsServerName) || EV_HOSTS == null)
            {
                return;
            }

            try
            {
                // The name is appended to the file only if not already known, so the file does not
                // collect duplicates; a failed write is logged and the host is still kept in
                // memory.
                if (!EV_HOSTS.ContainsKey(tlsServerName))
                {
                    File.AppendAllLines(DriverInstaller.SslTempEvExclusionsFilePath, new[] { tlsServerName });
                }
            }
            catch (Exception ex)
            {
                Logger.Error("{0} Cannot add EV exclusion {1} to file: {2}", connectionDescription, tlsServerName, ex);
            }

            EV_HOSTS.Add(tlsServerName, true);
            Logger.Info("{0} Add EvException {1}", connectionDescription, tlsServerName);
        }

        /// <summary>
        /// Returns server id: processName#tlsServerName
        /// </summary>
        /// <param name="processName">Process name</param>
        /// <param name="tlsServerName">Server name</param>
        /// <returns>Hash string</returns>
        private static string GetServerId(string processName, string tlsServerName)
        {
            // Example: process "app" and server "host" give "app#host".
            return processName + "#" + tlsServerName;
        }
        #endregion
    }
}
