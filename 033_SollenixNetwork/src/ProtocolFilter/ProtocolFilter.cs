/*
 * Defines the vocabulary of the protocol-level filter: enums for object types, filter types,
 * flags, stream indexes and data-part decisions, the PFEvents interface a managed handler
 * implements, and PFEventsInternal, a packed table of cdecl delegates laid out for native code.
 * Object-type codes are grouped in blocks of 100 that line up with the filter-type codes. The
 * delegate types here share names with internal ones in the NetFilter namespace, but C# lookup
 * finds members of this namespace before imported ones, so PFEventsInternal uses the public
 * versions.
 */
using System;
using System.Runtime.InteropServices;
using Sollenix.Commons.Utils;
using Sollenix.Filter;
using Sollenix.Network.NetFilter;
using System.Runtime;

namespace Sollenix.Network.ProtocolFilter {
    /// <summary>
    /// Each filter's object codes sit in the block starting at its PF_FilterType value, e.g.
    /// OT_FTP_DATA_PART_INCOMING = 803 is in the 800 block of FT_FTP_DATA; the SSL block starts at
    /// 101, and the disconnect codes 1 and 2 fall in the FT_NONE block.
    /// </summary>
    public enum PF_ObjectType {
		OT_NULL = 0,
		OT_TCP_DISCONNECT_LOCAL = 1,
		OT_TCP_DISCONNECT_REMOTE = 2,
		OT_SSL_HANDSHAKE_OUTGOING = 101,
		OT_SSL_HANDSHAKE_INCOMING = 102,
		OT_SSL_INVALID_SERVER_CERTIFICATE = 103,
		OT_SSL_SERVER_CERTIFICATE = 104,
		OT_SSL_EXCEPTION = 105,
		OT_SSL_CLIENT_CERT_REQUEST = 106,
		OT_HTTP_REQUEST = 200,
		OT_HTTP_RESPONSE = 201,
		OT_HTTP_SKIPPED_REQUEST_COMPLETE = 202,
		OT_HTTP_SKIPPED_RESPONSE_COMPLETE = 203,
		OT_POP3_MAIL_INCOMING = 300,
		OT_SMTP_MAIL_OUTGOING = 400,
		OT_HTTPS_PROXY_REQUEST = 500,
		OT_SOCKS4_REQUEST = 501,
		OT_SOCKS5_AUTH_REQUEST = 502,
		OT_SOCKS5_AUTH_UNPW_NEGOTIATE = 503,
		OT_SOCKS5_REQUEST = 504,
		OT_RAW_OUTGOING = 600,
		OT_RAW_INCOMING = 601,
		OT_FTP_COMMAND = 700,
		OT_FTP_RESPONSE = 701,
		OT_FTP_DATA_OUTGOING = 800,
		OT_FTP_DATA_INCOMING = 801,
		OT_FTP_DATA_PART_OUTGOING = 802,
		OT_FTP_DATA_PART_INCOMING = 803,
		OT_NNTP_ARTICLE = 900,
		OT_NNTP_POST = 901,
		OT_ICQ_LOGIN = 1000,
		OT_ICQ_REQUEST = 1001,
		OT_ICQ_RESPONSE = 1002,
		OT_ICQ_CHAT_MESSAGE_OUTGOING = 1003,
		OT_ICQ_CHAT_MESSAGE_INCOMING = 1004,
		OT_XMPP_REQUEST = 1100,
		OT_XMPP_RESPONSE = 1101
	};

	/// <summary>
	/// The numbers are fixed because this is the return type of cbd_dataPartAvailable and so
	/// reaches native code; renumbering changes what it receives.
	/// </summary>
	public enum PF_DATA_PART_CHECK_RESULT {
		DPCR_MORE_DATA_REQUIRED = 0,
		DPCR_FILTER = 1,
		DPCR_FILTER_READ_ONLY = 2,
		DPCR_BYPASS = 3,
		DPCR_BLOCK = 4,
		DPCR_UPDATE_AND_BYPASS = 5,
		DPCR_UPDATE_AND_FILTER_READ_ONLY = 6
	}

	public enum PF_FilterType {
		FT_NONE = 0,
		FT_SSL = 100,
		FT_HTTP = 200,
		FT_POP3 = 300,
		FT_SMTP = 400,
		FT_PROXY = 500,
		FT_RAW = 600,
		FT_FTP = 700,
		FT_FTP_DATA = 800,
		FT_NNTP = 900,
		FT_ICQ = 1000,
		FT_XMPP = 1100
	}

	/// <summary>
	/// There is no [Flags] attribute, so a combined value such as FF_SSL_TLS | FF_SSL_VERIFY
	/// (0x210) formats as a number rather than as names.
	/// </summary>
	public enum PF_FilterFlags {
		FF_DEFAULT = 0x00000000,
		FF_DONT_FILTER_IN = 0x00000001,
		FF_DONT_FILTER_OUT = 0x00000002,
		FF_READ_ONLY_IN = 0x00000004,
		FF_READ_ONLY_OUT = 0x00000008,
		FF_SSL_TLS = 0x00000010,
		FF_SSL_SELF_SIGNED_CERTIFICATE = 0x00000020,
		FF_SSL_INDICATE_HANDSHAKE_REQUESTS = 0x00000040,
		FF_SSL_TLS_AUTO = 0x00000080,
		FF_SSL_TLS_13_SUPPORT = 0x00000100,
		FF_SSL_VERIFY = 0x00000200,
		FF_SSL_SUPPORT_CLIENT_CERTIFICATES = 0x00000400,
		FF_SSL_INDICATE_SERVER_CERTIFICATES = 0x00000800,
		FF_SSL_INDICATE_CLIENT_CERT_REQUESTS = 0x00004000,
		FF_SSL_INDICATE_EXCEPTIONS = 0x00001000,
		FF_SSL_DECODE_ONLY = 0x00008000,
		/// <summary>
		/// These reuse 0x10 and 0x20, the values of FF_SSL_TLS and FF_SSL_SELF_SIGNED_CERTIFICATE,
		/// so a flags value alone can't show which of each pair was meant.
		/// </summary>
		FF_HTTP_KEEP_PIPELINING = 0x10,
		FF_HTTP_INDICATE_SKIPPED_OBJECTS = 0x20
	}

	public enum PF_FilterCategory {
		FC_PROTOCOL_FILTER = 0,
		FC_PREPROCESSOR = 1
	}

	public enum PF_OpTarget {
		OT_FIRST,
		OT_PREV,
		OT_NEXT,
		OT_LAST
	}

	/// <summary>
	/// FT_STEP equals the spacing between consecutive PF_FilterType codes, e.g. FT_HTTP 200 + 100 =
	/// FT_POP3 300.
	/// </summary>
	public enum PF_Step {
        FT_STEP = 100,
	}

	public enum PF_SSL_ServerCertStream {
		SSL_SCS_CERTIFICATE = 0,
		SSL_SCS_SUBJECT = 1,
		SSL_SCS_ISSUER = 2
	}

	public enum PF_HttpStream {
		HS_STATUS = 0,
		HS_HEADER = 1,
		HS_CONTENT = 2
	}

	public enum PF_ICQStream {
		ICQS_RAW = 0,

		/// <summary>
		/// Implicit values run 1 to 4 after ICQS_RAW, so ICQS_MAX is 5, one past the last stream
		/// and usable as a count.
		/// </summary>
		ICQS_USER_UIN,
		ICQS_CONTACT_UIN,
		ICQS_TEXT_FORMAT,
		ICQS_TEXT,

		ICQS_MAX
	}

	public enum PF_ICQTextFormat {
		ICQTF_ANSI = 0,
		ICQTF_UTF8,
		ICQTF_UNICODE,
		ICQTF_FILE_TRANSFER
	}

	[Flags]
	public enum PF_RootSSLImportFlag {
		RSIF_DONT_IMPORT = 0,
		RSIF_IMPORT_TO_MOZILLA_AND_OPERA = 0x00000001,
		RSIF_IMPORT_TO_PIDGIN = 0x00000002,
		/// <summary>
		/// Combines both import bits into 0x3; adding RSIF_GENERATE_ROOT_PRIVATE_KEY gives 0x7,
		/// since that flag uses the separate 0x4 bit.
		/// </summary>
		RSIF_IMPORT_EVERYWHERE = (RSIF_IMPORT_TO_MOZILLA_AND_OPERA | RSIF_IMPORT_TO_PIDGIN),
		RSIF_GENERATE_ROOT_PRIVATE_KEY = 0x00000004
	}

	#region Structures
	/// <summary>
	/// When marshalled, each delegate field becomes a function pointer at a fixed offset, so this
	/// field order is the order native code sees, and a null field becomes a null pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PFEventsInternal
	{
		public cbd_threadStart threadStart;
		public cbd_threadEnd threadEnd;
		public cbd_tcpConnectRequest tcpConnectRequest;
		public cbd_tcpConnected tcpConnected;
		public cbd_tcpClosed tcpClosed;
		public cbd_udpCreated udpCreated;
		public cbd_udpConnectRequest udpConnectRequest;
		public cbd_udpClosed udpClosed;
		public cbd_dataAvailable dataAvailable;
		public cbd_dataPartAvailable dataPartAvailable;
		public cbd_tcpPostSend tcpPostSend;
		public cbd_tcpPostReceive tcpPostReceive;
		public cbd_tcpSetConnectionState tcpSetConnectionState;
		public cbd_udpPostSend udpPostSend;
		public cbd_udpPostReceive udpPostReceive;
		public cbd_udpSetConnectionState udpSetConnectionState;
	}

	/// <summary>
	/// Signatures differ from the cbd_ delegates: several structs are passed by value instead of
	/// ref, the data callbacks take a PFObject instead of an IntPtr, and the UDP post methods add
	/// optionsLen, so an implementation can't be stored in PFEventsInternal directly.
	/// </summary>
	public interface PFEvents
	{
		void threadStart();
		void threadEnd();
		void tcpConnectRequest(ulong id, ref NF_TCP_CONN_INFO pConnInfo);
		void tcpConnected(ulong id, NF_TCP_CONN_INFO pConnInfo);
		void tcpClosed(ulong id, NF_TCP_CONN_INFO pConnInfo);
		void udpCreated(ulong id, NF_UDP_CONN_INFO pConnInfo);
		void udpConnectRequest(ulong id, ref NF_UDP_CONN_REQUEST pConnReq);
		void udpClosed(ulong id, NF_UDP_CONN_INFO pConnInfo);

		// Data available
		void dataAvailable(ulong id, ref PFObject pObject);
		PF_DATA_PART_CHECK_RESULT dataPartAvailable(ulong id, ref PFObject pObject);

		NF_STATUS tcpPostSend(ulong id, IntPtr buf, int len);
		NF_STATUS tcpPostReceive(ulong id, IntPtr buf, int len);
		NF_STATUS tcpSetConnectionState(ulong id, int suspended);
		NF_STATUS udpPostSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen);
		NF_STATUS udpPostReceive(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen);
		NF_STATUS udpSetConnectionState(ulong id, int suspended);
	}
	#endregion

	#region Callback delegate types

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_threadStart();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_threadEnd();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_tcpConnectRequest(ulong id, ref NF_TCP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_tcpConnected(ulong id, ref NF_TCP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_tcpClosed(ulong id, ref NF_TCP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_udpCreated(ulong id, ref NF_UDP_CONN_INFO pConnInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_udpConnectRequest(ulong id, ref NF_UDP_CONN_REQUEST pConnReq);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_udpClosed(ulong id, ref NF_UDP_CONN_INFO pConnInfo);

	/// <summary>
	/// pObject arrives as a raw native pointer, whereas PFEvents.dataAvailable takes a PFObject by
	/// ref.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void cbd_dataAvailable(UInt64 id, IntPtr pObject);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate PF_DATA_PART_CHECK_RESULT cbd_dataPartAvailable(UInt64 id, IntPtr pObject);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate NF_STATUS cbd_tcpPostSend(UInt64 id, IntPtr buf, int len);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate NF_STATUS cbd_tcpPostReceive(UInt64 id, IntPtr buf, int len);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate NF_STATUS cbd_tcpSetConnectionState(UInt64 id, Int32 suspended);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate NF_STATUS cbd_udpPostSend(UInt64 id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate NF_STATUS cbd_udpPostReceive(UInt64 id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate NF_STATUS cbd_udpSetConnectionState(UInt64 id, Int32 suspended);

	#endregion

}
