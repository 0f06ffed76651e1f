using System.Runtime.InteropServices;

namespace Sollenix.Network.NetFilter
{
	/// <summary>
	/// TCP connection info the network driver hands to the connection callbacks; laid out like
	/// NF_UDP_CONN_REQUEST beside it (fixed 28-byte address blocks, ip_family telling the layout).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NF_TCP_CONN_INFO {
		public uint filteringFlag;
		public uint processId;
		public byte direction;
		public ushort ip_family;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
		public byte[] localAddress;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
		public byte[] remoteAddress;
	}

	/// <summary>
	/// UDP socket info the network driver hands to the UDP create and close callbacks.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NF_UDP_CONN_INFO {
		public uint processId;
		public ushort ip_family;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
		public byte[] localAddress;
	}
}
