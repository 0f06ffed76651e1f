/*
 * Reports whether Windows' WinVerifyTrust accepts a file's signature, returning true only for a
 * Success result. IsSigned builds a file-info wrapper and trust data around it, calls
 * WinVerifyTrust with a no-UI window handle, and frees both in a finally block even when
 * construction or the call throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalroNor.Security
{
	internal abstract class SignatureVerifier
	{
		private static readonly IntPtr NoUiWindow;

		[DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", CharSet = CharSet.Unicode, ExactSpelling = true)]
		private static extern WinTrustInterop.TrustResult WinVerifyTrust(
			[In] IntPtr hwnd,
			[MarshalAs(UnmanagedType.LPStruct), In]
			Guid actionId,
			[In] WinTrustInterop.WinTrustData trustData);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSigned(string filePath)
		{
			WinTrustInterop.SafeTrustFile fileInfo = null;
			WinTrustInterop.WinTrustData trustData = null;
			var result = false;
			try
			{
				fileInfo = new WinTrustInterop.SafeTrustFile(filePath);
				trustData = new WinTrustInterop.WinTrustData(fileInfo);
				var guid = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
				// Any non-Success result counts as unsigned. Exceptions still propagate after
				// cleanup.
				result = WinVerifyTrust(NoUiWindow, guid, trustData) ==
				         WinTrustInterop.TrustResult.Success;
			}
			finally
			{
				if (fileInfo != null)
				{
					fileInfo.Dispose();
				}

				if (trustData != null)
				{
					trustData.ReleaseNative();
				}
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static SignatureVerifier()
		{
			// A handle of -1 tells WinVerifyTrust that no user interface may be shown, which suits
			// a service with no desktop.
			NoUiWindow = new IntPtr(-1);
		}
	}
}
