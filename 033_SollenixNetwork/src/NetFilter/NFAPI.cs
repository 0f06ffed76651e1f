// The driver's status and direction codes are the core bindings' own (032 AGNFApi); the filter
// code names them without the class prefix.
global using NF_STATUS = Sollenix.Core.AGApi.AGNFApi.NF_STATUS;
global using NF_DIRECTION = Sollenix.Core.AGApi.AGNFApi.NF_DIRECTION;

using System;
using System.Runtime.InteropServices;

namespace Sollenix.Network.NetFilter
{
	/// <summary>
	/// Calls into the network filter library (SollenixNetApi) that the filtering handler and the
	/// protocol-filter events make for one connection, given by its id.
	/// </summary>
	public static class NFAPI
	{
		private const string NetApiDllName = "SollenixNetApi";

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_tcpPostSend(ulong id, IntPtr buf, int len);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_tcpPostReceive(ulong id, IntPtr buf, int len);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_tcpSetConnectionState(ulong id, int suspended);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_tcpDisableFiltering(ulong id);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_tcpClose(ulong id);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_udpPostSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_udpPostReceive(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_udpSetConnectionState(ulong id, int suspended);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_udpDisableFiltering(ulong id);

		[DllImport(NetApiDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern NF_STATUS nf_getUDPConnInfo(ulong id, ref NF_UDP_CONN_INFO pConnInfo);
	}
}
