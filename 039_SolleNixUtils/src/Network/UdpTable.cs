/*
 * Reads the IPv4 UDP table once, in the constructor, into a private list of rows, and answers
 * later queries from that snapshot without calling the system again. The native call is made
 * twice: first with no buffer to learn the needed size, then into an unmanaged buffer that is
 * freed whatever happens. When the second call fails or reading throws, both the list and the PID
 * array stay null, and GetSourcePortsByPid then returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;

namespace SolleNix.Utils.Network
{
    /// <summary>
    /// A snapshot of the IPv4 UDP endpoints with their owning processes (iphlpapi GetExtendedUdpTable).
    /// Where the table can't be read, ConnectionsPids is null.
    /// </summary>
    public class UdpTable
    {
        private const int AF_INET = 2;
        private const int UDP_TABLE_OWNER_PID = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_UDPROW_OWNER_PID
        {
            public uint dwLocalAddr;
            public uint dwLocalPort;
            public uint dwOwningPid;
        }

        [DllImport("iphlpapi.dll", EntryPoint = "GetExtendedUdpTable")]
        private static extern int GetExtendedUdpTable(IntPtr pUdpTable, ref int pdwSize, bool bOrder, int ulAf, int tableClass, int reserved);

        private readonly List<MIB_UDPROW_OWNER_PID> rows;

        public UdpTable()
        {
            var buffer = IntPtr.Zero;
            try
            {
                var size = 0;
                GetExtendedUdpTable(IntPtr.Zero, ref size, false, AF_INET, UDP_TABLE_OWNER_PID, 0);
                // At least 4 bytes, so the leading entry count can always be read.
                buffer = Marshal.AllocHGlobal(Math.Max(size, 4));
                if (GetExtendedUdpTable(buffer, ref size, false, AF_INET, UDP_TABLE_OWNER_PID, 0) != 0)
                {
                    return;
                }

                var count = Marshal.ReadInt32(buffer);
                var rowSize = Marshal.SizeOf(typeof(MIB_UDPROW_OWNER_PID));
                rows = new List<MIB_UDPROW_OWNER_PID>(count);
                for (var i = 0; i < count; i++)
                {
                    // Rows follow the 4-byte count back to back; with 12-byte rows, row 2 starts
                    // at offset 4 + 2 * 12 = 28.
                    rows.Add(Marshal.PtrToStructure<MIB_UDPROW_OWNER_PID>(buffer + 4 + i * rowSize));
                }

                ConnectionsPids = rows.Select(r => r.dwOwningPid).ToArray();
            }
            catch (Exception)
            {
                rows = null;
                ConnectionsPids = null;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public uint[] ConnectionsPids { get; }

        public List<ushort> GetSourcePortsByPid(uint pid)
        {
            if (rows == null)
            {
                return new List<ushort>();
            }

            // Only the low 16 bits hold the port, in network order: port 53 is read as 0x3500,
            // which the swap turns into 0x0035.
            return rows.Where(r => r.dwOwningPid == pid)
                .Select(r => (ushort)IPAddress.NetworkToHostOrder((short)(r.dwLocalPort & 0xFFFF)))
                .ToList();
        }
    }
}
