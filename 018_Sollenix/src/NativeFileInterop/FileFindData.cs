/*
 * Describes a file-search record for native calls: a header followed by two fixed-size Unicode
 * name buffers, padded to 1044 bytes.
 */
using System.Runtime.InteropServices;

namespace NativeFileInterop
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Size = 1044)]
	internal struct FileFindData
	{
		public FileSystemTypes.FileTimeInfo Header;

		/// <summary>
		/// Marshaled as an inline buffer of 260 UTF-16 characters (520 bytes); longer names are cut
		/// to fit, and text after the terminator is dropped.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string FileName;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string AlternateFileName;
	}
}
