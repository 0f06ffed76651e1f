using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalroNor.Security
{
	internal abstract class SignatureVerifier
	{
		private static readonly IntPtr NoUiWindow;

		[DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", CharSet = CharSet.Unicode, ExactSpelling = true)]
		private static extern FctG0M3p9r6X7wwuVE.whyPq44fv8ZTu9YdmQ WinVerifyTrust(
			[In] IntPtr hwnd,
			[MarshalAs(UnmanagedType.LPStruct), In]
			Guid actionId,
			[In] llkha76TSN1Xt4DKl2.lKr0Yb77JibLZ7pc4l trustData);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSigned(string filePath)
		{
			WJa4CDBU0cgEsDUcFu.ItG2xnPOFN5ssBCPi3 fileInfo = null;
			llkha76TSN1Xt4DKl2.lKr0Yb77JibLZ7pc4l trustData = null;
			var result = false;
			try
			{
				fileInfo = new WJa4CDBU0cgEsDUcFu.ItG2xnPOFN5ssBCPi3(filePath);
				trustData = new llkha76TSN1Xt4DKl2.lKr0Yb77JibLZ7pc4l(fileInfo);
				var guid = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
				// Only a Success result counts as signed; any other trust result returns false.
				result = WinVerifyTrust(NoUiWindow, guid, trustData) ==
				         FctG0M3p9r6X7wwuVE.whyPq44fv8ZTu9YdmQ.Success;
			}
			finally
			{
				// Both helper objects are released even when construction or the trust call
				// throws.
				if (fileInfo != null)
				{
					fileInfo.Xcf4FDxoS();
				}

				if (trustData != null)
				{
					trustData.MiZwZpkr2();
				}
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static SignatureVerifier()
		{
			// Value -1 for the window handle asks WinVerifyTrust to show no user interface.
			NoUiWindow = new IntPtr(-1);
		}
	}
}
