using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.AGApi;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Network;
using SolleNix.Utils.Windows;

namespace Sollenix.Core.Utils
{
	/// <summary>
	/// Class that contains network utils
	/// </summary>
	internal class NetworkUtils
	{
        #region Public static methods

        /// <summary>
        /// Gets process name by process identifier
        /// </summary>
        /// <param name="processId">Process identifier</param>
        /// <returns>Process name</returns>
        internal static string GetProcessName(uint processId)
        {
            var pathPtr = IntPtr.Zero;
            try
            {
                // The buffer is 512 bytes, which holds MAX_PROCESS_NAME_LENGTH UTF-16 characters
                // of two bytes each (256 × 2 = 512).
                pathPtr = Marshal.AllocHGlobal(512);
                var status = AGNFApi.nf_getProcessNameW(processId, pathPtr, MAX_PROCESS_NAME_LENGTH);

                // When the driver can't give a name, "System" is returned in its place.
                return !status ? "System" : Marshal.PtrToStringUni(pathPtr);
            }
            finally
            {
                // This runs even when the driver call throws, so the native buffer is always
                // released.
                pathPtr.SafeFreeHGlobal();
            }
        }

        /// <summary>
        /// Closes all established tcp connections
        /// for the filtered applications
        /// </summary>
        /// <param name="filteredApplications">List of the filtered applications</param>
        internal static void CloseEstablishedTcpConnections(List<FilteredApplication> filteredApplications)
        {
            if (filteredApplications == null)
                return;

            // Processes up to MAX_KINSHIP_DEPTH generations above this one are collected so their
            // connections are never closed.
            var parentProcesses = ProcessUtils.GetParentProcesses(MAX_KINSHIP_DEPTH).Select(x => x.Id).ToList();
            // The snapshot of connection owners is taken once and shared by every application in
            // the loop.
            var activeProcessesMetas = GetActiveProcessesMetas();

            foreach (var filteredApplication in filteredApplications)
            {
                if (!filteredApplication.AdBlockingEnabled)
                    continue;

                CloseEstablishedTcpConnections(filteredApplication, activeProcessesMetas, parentProcesses);
            }
        }

        /// <summary>
        /// Closes tcp ipv4 connections by port
        /// </summary>
        /// <param name="port">Port number to close connections for</param>
        internal static void CloseTcpIpv4ConnectionsByPort(int port)
        {
            var tcpTable = new TcpTable();
            var status = tcpTable.CloseTcpIpv4ConnectionsByPort(port);
            if (status)
            {
                Logger.Info("Tcp connections for the port {0} have been successfully closed", port);
            }
            else
            {
                Logger.Info("Cannot close tcp connections for the port {0}", port);
            }
        }

        #endregion

        #region Private static fields and consts

        /// <summary>
        /// This counts characters, not bytes, and must stay in step with the 512-byte buffer in
        /// GetProcessName.
        /// </summary>
        private const int MAX_PROCESS_NAME_LENGTH = 256;
        private const int MAX_KINSHIP_DEPTH = 15;

        /// <summary>
        /// Closes and established tcp connections for filtered application
        /// </summary>
        /// <param name="filteredApplication">Filter application</param>
        /// <param name="processMetas">Processes meta</param>
        /// <param name="parentProcesses">Identifiers of parent processes</param>
        private static void CloseEstablishedTcpConnections(
            FilteredApplication filteredApplication,
            Dictionary<int, ProcessMeta> processMetas,
            List<int> parentProcesses)
        {
            foreach (var pair in processMetas)
            {
                var processId = pair.Key;
                // Only processes that match this application are handled; processes that don't
                // match are left alone.
                if (!IsFilteredProcess(filteredApplication, processMetas[processId]))
                    continue;

                // Ancestor processes are skipped so this process doesn't cut the connections of
                // whatever started it.
                if (parentProcesses.Contains(processId))
                    continue;
                var result = InternetUtils.CloseSocketsByPid(processId);
                // A failure is logged and the loop goes on, so one process that can't be closed
                // doesn't stop the rest.
                if (!result)
                {
                    Logger.Verbose("Cannot close tcp connection for the process {0} ({1})", processId, pair.Value);
                }
            }
        }

        /// <summary>
        /// Gets active processes dictionary
        /// where key is a process identifier,
        /// value is a process meta
        /// </summary>
        /// <returns>Active processes dictionary</returns>
        private static Dictionary<int, ProcessMeta> GetActiveProcessesMetas()
        {
            var tcpTable = new TcpTable();
            var activeProcesses = new Dictionary<int, ProcessMeta>();
            // With no connection table, an empty dictionary is returned and nothing is closed.
            if (tcpTable.ConnectionsPids == null)
                return activeProcesses;

            foreach (var pId in tcpTable.ConnectionsPids)
            {
                var processName = GetProcessName(pId);
                // The indexer overwrites earlier entries, so a process that owns several
                // connections is stored once.
                activeProcesses[(int)pId] = FileUtils.GetFileMeta(processName);
            }
            return activeProcesses;
        }

        /// <summary>
        /// Checks whether the process is the filtered one.
        /// </summary>
        /// <param name="checkFilteredProcess">Filtered application to check.</param>
        /// <param name="connectionProcessMeta">The process meta of the active connection to check.</param>
        /// <returns>True,
        ///             if the <paramref name="connectionProcessMeta"/> corresponds the
        ///             <paramref name="checkFilteredProcess"/>
        ///     otherwise - false.</returns>
        private static bool IsFilteredProcess(FilteredApplication checkFilteredProcess, ProcessMeta connectionProcessMeta)
        {
            // A check is skipped when either side is empty, so missing metadata never rules a
            // process out; only a non-empty mismatch does.
            if (!string.IsNullOrEmpty(checkFilteredProcess.FileDescription) &&
                !string.IsNullOrEmpty(connectionProcessMeta.FileDescription) &&
                !StringUtils.ContainsIgnoreCase(connectionProcessMeta.FileDescription, checkFilteredProcess.FileDescription))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(checkFilteredProcess.AbsolutePath) &&
                !string.IsNullOrEmpty(connectionProcessMeta.FullPath) &&
                !StringUtils.ContainsIgnoreCase(connectionProcessMeta.FullPath, checkFilteredProcess.AbsolutePath))
            {
                return false;
            }

            // Disabled applications never match, even when the caller has already left them out.
            if (!checkFilteredProcess.AdBlockingEnabled)
            {
                return false;
            }
            var processName = Path.GetFileNameWithoutExtension(connectionProcessMeta.Executable);

            foreach (var executableName in checkFilteredProcess.ExecutableNames)
            {
                var name = Path.GetFileNameWithoutExtension(executableName);
                // This matches either the full executable string or the name without its
                // extension, so "app" and "app.exe" count as the same.
                if (StringUtils.EqualsIgnoreCase(executableName, connectionProcessMeta.Executable) ||
                    StringUtils.EqualsIgnoreCase(name, processName))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
