using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Sollenix.Core.Common;
using Sollenix.Core.Common.Helpers;
using Sollenix.Core.Logging;
using Sollenix.Core.Utils;

namespace Sollenix.Core.Helpers;

/// <summary>
///     TCP table.
/// </summary>
internal class TcpTable
{
    private static readonly ILog LOG = LogProvider.For<TcpTable>();

    /// <summary>
    /// Maps SetTcpEntry return codes to names, used only in log text.
    /// </summary>
    private static readonly Dictionary<int, string> KNOWN_ERROR_CODES = new()
    {
        { -1, "ERROR_UNSUCCESSFUL_CODE" },
        { 50, "ERROR_NOT_SUPPORTED_CODE" },
        { 65, "ERROR_ACCESS_DENIED_CODE" },
        { 87, "ERROR_INVALID_PARAMETER_CODE" },
        { 317, "ERROR_NO_ELEVATED_CODE" }
    };

    /// <summary>
    /// Localhost uint BE.
    /// </summary>
    private const uint LOCALHOST_UINT_BE = 0x0100007F;

    /// <summary>
    ///     Dictionary where
    ///     Key - PID process
    ///     Value - list of TCP rows.
    /// </summary>
    private Dictionary<uint, List<MIB_TCPROW>> m_TcpTable;

    private Dictionary<uint, FileMeta> m_ProcessMetas;

    /// <summary>
    ///     Get PIDs of connections.
    /// </summary>
    private uint[] ConnectionsPids { get; set; }

    /// <summary>
    ///     Gets the extended tcp table.
    /// </summary>
    /// <param name="pTcpTable">The p tcp table.</param>
    /// <param name="pdwSize">Size of the pdw.</param>
    /// <returns></returns>
    [DllImport("iphlpapi.dll")]
    private static extern int GetExtendedTcpTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder, int ipVersion,
        TcpTable.TCP_TABLE_CLASS tblClass, int reserved);

    /// <summary>
    /// Gets the extended TCP table.
    /// </summary>
    /// <param name="pTcpTable">The p TCP table.</param>
    /// <param name="pdwSize">Size of the PDW.</param>
    /// <returns>Result code.</returns>
    private static int GetExtendedTcpTable(IntPtr pTcpTable, ref int pdwSize)
    {
        int af = (int)AddressFamily.InterNetwork;

        // Requests IPv4 only, unsorted, with the owning PID and rows in all states.
        return TcpTable.GetExtendedTcpTable(pTcpTable, ref pdwSize, false, af,
            TcpTable.TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0);
    }
    
    [DllImport("iphlpapi.dll")]
    private static extern int SetTcpEntry(IntPtr pTcprow);

    /// <summary>
    ///     Initializes a new instance of the <see cref="TcpTable" /> class.
    /// </summary>
    internal TcpTable()
    {
        // The table is read once at construction. A new instance is needed to see later
        // connections.
        LoadTcpTable();
    }

    internal Dictionary<uint, FileMeta> ProcessMetas
    {
        // File metadata is built on first access and cached. It reflects the PIDs from
        // construction time.
        get { return this.m_ProcessMetas ?? (this.m_ProcessMetas = this.GetProcessMetas()); }
    }

    private Dictionary<uint, FileMeta> GetProcessMetas()
    {
        var metas = new Dictionary<uint, FileMeta>();
        // ConnectionsPids is null when loading the table failed, and an empty map is returned in
        // that case.
        if (ConnectionsPids == null)
        {
            return metas;
        }

        foreach (var pid in ConnectionsPids)
        {
            var pName = NetworkUtils.GetProcessName(pid);
            // A process that has exited since the table was read may still be looked up here by
            // its old PID.
            metas[pid] = FileUtils.GetFileMeta(pName);
        }
        return metas;
    }

    /// <summary>
    /// Gets the or create tcp rows by pid.
    /// </summary>
    /// <param name="pid">The pid.</param>
    /// <returns>List of TCP Rows.</returns>
    private List<MIB_TCPROW> GetOrCreateTcpRowsByPid(uint pid)
    {
        // Groups rows by owning PID, creating the list the first time a PID is seen.
        if (this.m_TcpTable.TryGetValue(pid, out var tcpRows))
        {
            return tcpRows;
        }

        tcpRows = new List<MIB_TCPROW>();

        m_TcpTable[pid] = tcpRows;

        return tcpRows;
    }

    /// <summary>
    ///     Close all the established connections with specified pid.
    /// </summary>
    /// <param name="pid">The pid.</param>
    /// <returns>Close result.</returns>
    internal bool CloseEstablishedTcpConnectionsByPid(uint pid)
    {
        try
        {
            // An unknown PID makes the indexer throw KeyNotFoundException. This is caught below
            // and reported as false, not as "nothing to close".
            var connections = m_TcpTable[pid];
            if (connections == null)
            {
                return true;
            }

            foreach (var connection in connections)
            {
                //Only established connections are closed, and not those between localhost addresses
                var isNotEstablished = connection.dwState != (uint)ConnectionState.All &&
                                       connection.dwState != (uint)ConnectionState.Established;

                if (isNotEstablished)
                {
                    continue;
                }

                if (connection.dwLocalAddr == LOCALHOST_UINT_BE &&
                    connection.dwRemoteAddr == LOCALHOST_UINT_BE)
                {
                    continue;
                }

                CloseConnection(connection);
            }

            // True means every matching row was attempted. Failures of individual rows are only
            // logged inside CloseConnection.
            return true;
        }
        catch (Exception ex)
        {
            LOG.InfoFormat("Cannot close the connection (process {0}) because of the error \"{1}\"", pid, ex.Message);
            return false;
        }
    }

    /// <summary>
    ///     Close all the connections with specified port.
    /// </summary>
    /// <param name="port">The port.</param>
    /// <returns>Close result.</returns>
    internal bool CloseTcpConnectionsByPort(int port)
    {
        try
        {
            // Ports in the rows are kept in network byte order, so the port is converted before
            // comparing. For example, port 80 becomes 0x5000 (20480) on a little-endian host. The
            // cast to short wraps ports above 32767 to negative values, which matches how they
            // were marshaled into the short fields.
            var portBE = IPAddress.HostToNetworkOrder((short)port);
            foreach (var tcpTableKey in m_TcpTable)
            {
                var tcpRows = tcpTableKey.Value;
                foreach (var tcpRow in tcpRows)
                {
                    // A row matches on either its local or its remote port, in any state and for
                    // any process, localhost pairs included.
                    var isLoacalPortOrRemotePort = tcpRow.dwLocalPort == portBE || tcpRow.dwRemotePort == portBE;
                    if (!isLoacalPortOrRemotePort)
                    {
                        continue;
                    }

                    CloseConnection(tcpRow);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            LOG.WarnFormat("Cannot close the connection (port {0}) because of the error \"{1}\"", port, ex.Message);
            return false;
        }
    }

    /// <summary>
    ///     Load the TCP table.
    /// </summary>
    private void LoadTcpTable()
    {
        try
        {
            var bufferSize = 0;

            // The first call passes no buffer and only fills bufferSize with the size needed. Its
            // return code is expected to be an error and is ignored.
            TcpTable.GetExtendedTcpTable(IntPtr.Zero, ref bufferSize);

            var tcpTableRecordPtr = new byte[bufferSize];
            var pinnedRawData = GCHandle.Alloc(tcpTableRecordPtr, GCHandleType.Pinned);

            var tcpTable = pinnedRawData.AddrOfPinnedObject();
            try
            {
                // The table starts with a 4-byte row count, followed by rowsCount rows laid out
                // back to back.
                TcpTable.GetExtendedTcpTable(tcpTable, ref bufferSize);

                var rowsCount = Marshal.ReadInt32(tcpTable);
                var buffTable = (IntPtr)((int)tcpTable + 4);

                m_TcpTable = new Dictionary<uint, List<MIB_TCPROW>>();

                var rowStructSize = Marshal.SizeOf(typeof(MIB_TCPROW));

                for (var i = 0; i < rowsCount; i++)
                {
                    var tcpRow = (MIB_TCPROW)Marshal.PtrToStructure(buffTable, typeof(MIB_TCPROW));

                    var tcpRows = GetOrCreateTcpRowsByPid(tcpRow.dwOwningPid);

                    tcpRows.Add(tcpRow);

                    // Each step advances by the marshaled size of MIB_TCPROW, so the struct's
                    // layout must match the native row.
                    buffTable = (IntPtr)((int)buffTable + rowStructSize);
                }

                // The PIDs are a snapshot taken from the dictionary keys, so each PID appears
                // exactly once.
                ConnectionsPids = m_TcpTable.Keys.ToArray();
            }
            finally
            {
                if (pinnedRawData.IsAllocated)
                {
                    pinnedRawData.Free();
                }
            }
        }
        catch (Exception _)
        {
            // On any failure both fields become null. Later lookups by PID then throw, and those
            // callers catch the exception and return false.
            m_TcpTable = null;
            ConnectionsPids = null;
        }
    }

    /// <summary>
    ///     Close the connection.
    /// </summary>
    /// <param name="tcpConnection">The TCP connection.</param>
    private static void CloseConnection(MIB_TCPROW tcpConnection)
    {
        // SetTcpEntry with state Delete_TCB asks the system to drop the connection identified by
        // the address and port fields. The other fields are copied unchanged from the row that was
        // read.
        var closingConnection = new MIB_TCPROW
        {
            dwState = (uint)ConnectionState.Delete_TCB,
            dwLocalAddr = tcpConnection.dwLocalAddr,
            dwLocalPort = tcpConnection.dwLocalPort,
            dwRemoteAddr = tcpConnection.dwRemoteAddr,
            dwRemotePort = tcpConnection.dwRemotePort,
            dwOwningPid = tcpConnection.dwOwningPid
        };

        // The buffer handed to native code must not move while SetTcpEntry runs, so it is pinned
        // for the duration of the call.
        var pinnedRawData = GCHandle.Alloc(closingConnection, GCHandleType.Pinned);
        try
        {
            var pTcprow = pinnedRawData.AddrOfPinnedObject();
            Marshal.StructureToPtr(closingConnection, pTcprow, true);
            int returnCode = SetTcpEntry(pTcprow);
            // Zero is success. Any other code is only logged at debug level and not thrown, so a
            // loop over many rows carries on past failures.
            if (returnCode == 0)
            {
                return;
            }

            // Codes missing from KNOWN_ERROR_CODES leave the name null and are logged as "UNKNOWN
            // ERROR".
            KNOWN_ERROR_CODES.TryGetValue(returnCode, out var knowenErrorName);
            LOG.DebugFormat("Close connection {0} failed due to the error with code #{1}({2})", tcpConnection,
                returnCode, string.IsNullOrEmpty(knowenErrorName) ? "UNKNOWN ERROR" : knowenErrorName);
        }
        catch (Exception ex)
        {
            LOG.WarnFormat("Close connection {0} failed due to the error {1}", tcpConnection, ex);
        }
        finally
        {
            if (pinnedRawData.IsAllocated)
            {
                pinnedRawData.Free();
            }
        }
    }

    /// <summary>
    ///     Connection state in TCP table.
    /// </summary>
    private enum ConnectionState
    {
        /// <summary>
        ///     All status
        /// </summary>
        All = 0,

        /// <summary>
        ///     Closed status
        /// </summary>
        Closed = 1,

        /// <summary>
        ///     Listen status
        /// </summary>
        Listen = 2,

        /// <summary>
        ///     Syn sent status
        /// </summary>
        Syn_Sent = 3,

        /// <summary>
        ///     Syn received status
        /// </summary>
        Syn_Rcvd = 4,

        /// <summary>
        ///     Established status
        /// </summary>
        Established = 5,

        /// <summary>
        ///     Fin wait 1 status
        /// </summary>
        Fin_Wait1 = 6,

        /// <summary>
        ///     Fin wait 2 status
        /// </summary>
        Fin_Wait2 = 7,

        /// <summary>
        ///     Close wait status
        /// </summary>
        Close_Wait = 8,

        /// <summary>
        ///     Closing status
        /// </summary>
        Closing = 9,

        /// <summary>
        ///     Last ack status
        /// </summary>
        Last_Ack = 10,

        /// <summary>
        ///     Time wait status
        /// </summary>
        Time_Wait = 11,

        /// <summary>
        ///     Delete_TCB status
        /// </summary>
        Delete_TCB = 12,
    }

    /// <summary>
    ///     Special structure for storing TCP rows.
    /// </summary>
    private struct MIB_TCPROW
    {
        /// <summary>
        ///     The DW state
        /// </summary>
        internal uint dwState;

        /// <summary>
        ///     The DW local addr
        /// </summary>
        internal uint dwLocalAddr;

        /// <summary>
        ///     The DW local port
        /// </summary>
        internal short dwLocalPort;

        /// <summary>
        ///     The DW remote addr
        /// </summary>
        internal uint dwRemoteAddr;

        /// <summary>
        ///     The DW remote port
        /// </summary>
        internal short dwRemotePort;

        /// <summary>
        ///     The DW owning pid
        /// </summary>
        internal uint dwOwningPid;
    }

    /// <summary>
    /// TCP table class
    /// </summary>
    private enum TCP_TABLE_CLASS
    {
        /// <summary>
        /// TCP table basic listener
        /// </summary>
        TCP_TABLE_BASIC_LISTENER,

        /// <summary>
        /// TCP table basic connections
        /// </summary>
        TCP_TABLE_BASIC_CONNECTIONS,

        /// <summary>
        /// TCP table basic all
        /// </summary>
        TCP_TABLE_BASIC_ALL,

        /// <summary>
        /// TCP table owner pid listener
        /// </summary>
        TCP_TABLE_OWNER_PID_LISTENER,

        /// <summary>
        /// TCP table owner pid connections
        /// </summary>
        TCP_TABLE_OWNER_PID_CONNECTIONS,

        /// <summary>
        /// TCP table owner pid all
        /// </summary>
        TCP_TABLE_OWNER_PID_ALL,

        /// <summary>
        /// TCP table owner module listener
        /// </summary>
        TCP_TABLE_OWNER_MODULE_LISTENER,

        /// <summary>
        /// TCP table owner module connections
        /// </summary>
        TCP_TABLE_OWNER_MODULE_CONNECTIONS,

        /// <summary>
        /// TCP table owner module all
        /// </summary>
        TCP_TABLE_OWNER_MODULE_ALL,
    }
}
