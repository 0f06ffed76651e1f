/*
 * Declares the managed shapes that native filtering code exchanges with this program: byte-packed
 * structures for UDP options and UDP connection requests, and cdecl delegate types through which
 * native code calls managed handlers for thread, TCP and UDP events. The types only fix memory
 * layout and calling convention for marshalling.
 */
using System;
using System.Runtime.InteropServices;
using Sollenix.Commons.Utils;


namespace Sollenix.Network.NetFilter
{
	#region Structures

	/// <summary>
	/// Pack = 1 removes padding, so the marshalled size is 4 + 4 + 1 = 9 bytes, and options is
	/// marshalled as one inline byte.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NF_UDP_OPTIONS {
		public uint flags;
		public int optionsLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
		public byte[] options;
	}

	/// <summary>
	/// With Pack = 1 the layout is 4 + 4 + 2 + 28 + 28 = 66 bytes, and both addresses are fixed
	/// inline byte buffers copied as raw bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NF_UDP_CONN_REQUEST {
		public uint filteringFlag;
		public uint processId;
		public ushort ip_family;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
		public byte[] localAddress;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
		public byte[] remoteAddress;
	}

	#endregion

    #region Callback delegate types

	/// <summary>
	/// Cdecl sets how native code calls a pointer made from these delegates; an instance given to
	/// native code must stay referenced in managed code while it may be called, or the garbage
	/// collector can reclaim it.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_threadStart();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_threadEnd();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_tcpConnectRequest(UInt64 id, ref NF_TCP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_tcpConnected(UInt64 id, ref NF_TCP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_tcpClosed(UInt64 id, ref NF_TCP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_udpCreated(UInt64 id, ref NF_UDP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_udpConnectRequest(UInt64 id, ref NF_UDP_CONN_REQUEST pConnReq);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_udpClosed(UInt64 id, ref NF_UDP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_tcpReceive(UInt64 id, IntPtr buf, int len);

	/// <summary>
	/// remoteAddress, buf and options are raw native pointers; len is the only size passed, and it
	/// belongs to buf.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_udpReceive(UInt64 id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_udpCanReceive(UInt64 id);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_tcpCanReceive(UInt64 id);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_tcpSend(UInt64 id, IntPtr buf, int len);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_udpSend(UInt64 id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_tcpCanSend(UInt64 id);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void cbd_udpCanSend(UInt64 id);
    #endregion
}
