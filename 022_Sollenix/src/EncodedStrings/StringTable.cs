/*
 * Holds 56 UTF-8 strings packed end to end in one byte array, stored scrambled and restored in
 * place by the static constructor. Each GetTextNN getter returns its StringCache slot if it is
 * filled; otherwise it calls Decode with its slot, byte offset and byte length. Decode reads that
 * slice as UTF-8, caches it and returns it. Every getter's offset equals the previous getter's
 * offset plus length, so the slices tile the bytes from 0 to 1831 with no gaps. The runtime
 * finishes the static constructor before any getter runs, so Decode only ever reads restored
 * bytes.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EncodedStrings
{

	/// <summary>
	/// All members are static; the getters are what the rest of the program calls.
	/// </summary>
	[StructLayout(LayoutKind.Auto,CharSet=CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Holds plain UTF-8 once the static constructor has run, while the literal is the
		/// scrambled form. Slices are addressed by absolute byte offset, so inserting bytes
		/// anywhere but the end shifts every later getter's offset.
		/// </summary>
		internal static byte[] EncodedBytes;
		/// <summary>
		/// One slot per getter, GetText00 to GetText55; a null slot means that string has not been
		/// decoded yet. Adding a string needs this size raised, or Decode throws
		/// IndexOutOfRangeException on the new slot.
		/// </summary>
		internal static string[] StringCache = new string[56];

		/// <summary>
		/// Runs once, before the first getter call, and rewrites EncodedBytes in place rather than
		/// into a copy.
		/// </summary>
		static StringTable()
		{
			EncodedBytes = new byte[]
				{233, 222, 218, 219, 203, 193, 216, 141, 237, 240, 128, 215, 195, 213, 215, 204, 213, 213, 130, 153,
				197, 143, 193, 157, 154, 200, 129, 204, 159, 153, 245, 197, 250, 231, 225, 234, 239, 251, 229, 226,
				236, 163, 246, 228, 244, 244, 237, 234, 244, 187, 227, 169, 227, 218, 228, 248, 241, 230, 228, 248,
				248, 240, 180, 246, 133, 134, 133, 136, 128, 139, 204, 154, 139, 151, 136, 193, 135, 149, 131, 150,
				192, 219, 131, 201, 131, 223, 191, 136, 128, 129, 149, 159, 130, 215, 132, 135, 165, 168, 173, 186,
				189, 239, 165, 190, 226, 245, 244, 163, 175, 179, 228, 232, 250, 160, 232, 164, 242, 255, 189, 179,
				182, 243, 153, 191, 162, 135, 160, 167, 10, 88, 65, 83, 75, 15, 69, 94, 2, 88, 17, 92, 99, 85, 86, 74,
				72, 27, 93, 65, 91, 92, 73, 73, 91, 93, 87, 17, 119, 83, 83, 64, 107, 121, 108, 39, 90, 96, 99, 97,
				113, 35, 99, 110, 107, 106, 101, 107, 126, 33, 56, 98, 46, 98, 104, 114, 125, 127, 99, 78, 109, 39,
				105, 64, 25, 10, 15, 12, 84, 46, 8, 10, 23, 2, 18, 5, 72, 51, 11, 10, 22, 8, 86, 28, 6, 26, 92, 38,
				29, 3, 21, 3, 23, 3, 29, 26, 36, 22, 104, 18, 62, 46, 62, 44, 47, 48, 29, 37, 52, 46, 50, 32, 40, 15,
				33, 41, 59, 101, 124, 125, 114, 36, 54, 33, 118, 122, 116, 20, 206, 204, 221, 200, 220, 203, 140, 250,
				228, 243, 128, 197, 212, 206, 210, 192, 200, 155, 152, 153, 202, 219, 213, 157, 159, 147, 241, 213,
				209, 194, 213, 199, 238, 171, 220, 205, 199, 175, 232, 255, 235, 245, 229, 243, 169, 227, 246, 243,
				197, 248, 244, 252, 255, 241, 233, 237, 205, 225, 245, 243, 249, 248, 224, 181, 199, 203, 155, 138,
				134, 138, 136, 152, 142, 134, 147, 193, 130, 149, 141, 147, 159, 137, 139, 217, 157, 147, 153, 156,
				156, 134, 128, 209, 151, 145, 128, 144, 184, 235, 186, 172, 172, 160, 163, 185, 177, 183, 175, 179,
				163, 253, 228, 134, 155, 251, 171, 173, 177, 173, 185, 253, 180, 188, 162, 241, 181, 178, 166, 161,
				67, 77, 65, 74, 79, 91, 73, 13, 75, 77, 83, 85, 71, 75, 72, 76, 84, 92, 23, 76, 80, 86, 82, 78, 70,
				82, 92, 93, 95, 89, 83, 21, 42, 43, 40, 41, 93, 86, 95, 89, 71, 78, 32, 44, 38, 116, 125, 118, 110,
				126, 117, 57, 93, 94, 60, 110, 102, 124, 98, 116, 54, 55, 52, 53, 44, 34, 58, 44, 40, 32, 52, 77, 79,
				67, 35, 32, 70, 20, 16, 10, 8, 30, 88, 31, 17, 13, 92, 9, 26, 22, 80, 55, 31, 5, 17, 19, 37, 51, 101,
				43, 47, 60, 41, 41, 98, 33, 50, 46, 49, 52, 33, 55, 41, 116, 59, 60, 44, 43, 3, 50, 62, 55, 15, 36,
				56, 62, 58, 38, 222, 202, 196, 197, 142, 244, 220, 204, 214, 203, 244, 206, 229, 194, 214, 209, 231,
				155, 227, 202, 199, 204, 200, 216, 223, 224, 196, 222, 196, 210, 250, 212, 231, 238, 213, 169, 213,
				225, 255, 254, 193, 230, 242, 245, 243, 243, 237, 233, 202, 250, 236, 241, 195, 191, 177, 189, 231,
				253, 249, 255, 229, 227, 245, 249, 134, 152, 200, 154, 158, 138, 143, 132, 132, 138, 133, 133, 198,
				132, 129, 151, 142, 146, 158, 144, 157, 158, 136, 152, 210, 149, 130, 158, 155, 215, 128, 157, 175,
				235, 187, 185, 171, 172, 165, 171, 171, 166, 164, 225, 165, 162, 182, 177, 179, 189, 177, 186, 191,
				171, 185, 253, 161, 167, 191, 163, 179, 248, 166, 160, 68, 120, 77, 91, 88, 70, 79, 72, 2, 81, 85, 79,
				85, 7, 101, 65, 125, 78, 89, 75, 90, 31, 107, 84, 92, 87, 95, 70, 69, 23, 71, 80, 120, 125, 97, 106,
				107, 32, 127, 121, 109, 115, 83, 100, 116, 113, 109, 102, 127, 59, 107, 109, 113, 111, 111, 61, 83,
				119, 87, 100, 119, 101, 112, 53, 61, 2, 6, 13, 1, 24, 31, 77, 17, 6, 18, 23, 15, 4, 1, 74, 15, 21, 17,
				23, 13, 11, 29, 17, 30, 83, 5, 31, 31, 25, 7, 1, 43, 39, 36, 58, 110, 14, 40, 10, 55, 34, 50, 37, 54,
				38, 48, 45, 14, 52, 27, 60, 44, 43, 102, 125, 36, 50, 60, 56, 50, 119, 36, 52, 222, 195, 136, 221,
				193, 143, 223, 217, 205, 209, 197, 197, 134, 196, 193, 215, 206, 210, 222, 208, 221, 222, 200, 216,
				146, 218, 222, 145, 242, 242, 230, 149, 239, 229, 235, 230, 234, 230, 226, 234, 241, 247, 239, 243,
				227, 189, 164, 198, 219, 187, 235, 237, 241, 237, 249, 189, 244, 252, 226, 177, 245, 242, 230, 225,
				131, 141, 129, 138, 143, 155, 137, 205, 151, 141, 137, 143, 149, 147, 133, 137, 150, 146, 150, 158,
				222, 140, 133, 142, 134, 150, 157, 162, 130, 152, 134, 144, 132, 170, 165, 172, 244, 239, 162, 172,
				175, 166, 224, 174, 160, 231, 176, 173, 191, 251, 171, 160, 173, 171, 185, 176, 242, 176, 181, 163,
				162, 190, 178, 188, 73, 74, 92, 76, 14, 92, 88, 66, 80, 70, 12, 1, 81, 79, 77, 70, 82, 27, 75, 73, 91,
				92, 85, 91, 91, 86, 67, 17, 66, 95, 81, 21, 120, 110, 111, 96, 125, 123, 126, 116, 34, 111, 111, 98,
				103, 115, 109, 106, 116, 53, 56, 90, 127, 113, 60, 127, 119, 51, 127, 127, 115, 55, 123, 115, 74, 13,
				7, 5, 2, 0, 27, 30, 88, 67, 64, 65, 70, 38, 0, 1, 8, 30, 11, 10, 60, 16, 19, 22, 82, 83, 80, 81, 55,
				2, 0, 29, 24, 36, 39, 61, 110, 111, 108, 109, 1, 2, 96, 97, 102, 103, 0, 44, 41, 58, 52, 53, 49, 40,
				57, 57, 114, 115, 112, 113, 27, 46, 116, 117, 138, 139, 250, 198, 193, 219, 140, 133, 215, 208, 197,
				197, 134, 197, 221, 133, 222, 222, 222, 216, 203, 211, 200, 145, 146, 218, 158, 212, 152, 151, 221,
				211, 170, 255, 224, 236, 174, 252, 245, 254, 246, 230, 237, 210, 242, 232, 246, 224, 212, 250, 245,
				252, 190, 239, 253, 239, 243, 254, 245, 229, 243, 229, 180, 252, 153, 203, 134, 134, 154, 207, 159,
				157, 135, 128, 137, 135, 143, 130, 128, 197, 218, 219, 216, 173, 140, 138, 143, 137, 151, 151, 160,
				148, 153, 135, 152, 144, 234, 235, 232, 233, 154, 189, 185, 190, 182, 166, 164, 145, 179, 165, 168,
				172, 169, 179, 189, 171, 176, 172, 175, 158, 183, 161, 164, 164, 162, 190, 184, 133, 75, 95, 64, 19,
				14, 89, 77, 65, 75, 71, 0, 81, 71, 83, 76, 5, 78, 84, 24, 74, 74, 80, 78, 88, 86, 19, 94, 66, 69, 23,
				65, 65, 99, 103, 123, 41, 35, 47, 104, 100, 112, 102, 99, 117, 105, 117, 125, 41, 58, 111, 112, 120,
				106, 63, 127, 114, 124, 103, 113, 120, 120, 100, 52, 118, 15, 25, 28, 28, 26, 6, 0, 67, 7, 27, 5, 65,
				7, 9, 0, 69, 8, 30, 20, 24, 10, 26, 24, 93, 22, 31, 28, 2, 53, 22, 26, 27, 37, 63, 104, 59, 43, 34,
				35, 59, 39, 99, 35, 36, 52, 51, 45, 35, 51, 56, 57, 45, 59, 44, 112, 125, 49, 60, 62, 37, 55, 62, 58,
				48, 206, 139, 193, 199, 142, 212, 156, 208, 142, 131, 194, 196, 197, 198, 209, 214, 223, 155, 204,
				209, 219, 159, 221, 205, 194, 193, 223, 193, 196, 222, 213, 193, 239, 171, 252, 230, 225, 227, 172,
				246, 179, 254, 160, 232, 245, 167, 229, 231, 233, 254, 246, 237, 176, 252, 249, 239, 212, 250, 252,
				244, 182, 236, 164, 232, 202, 130, 155, 201, 128, 128, 152, 205, 131, 195, 131, 132, 148, 147, 141,
				131, 147, 152, 153, 141, 155, 171, 148, 152, 210, 144, 149, 131, 130, 158, 146, 156, 169, 170, 188,
				172, 238, 180, 252, 176, 226, 165, 175, 180, 168, 163, 135, 160, 168, 175, 248, 170, 170, 176, 174,
				184, 242, 176, 191, 164, 184, 163, 244, 188, 89, 11, 83, 25, 83, 124, 88, 76, 80, 87, 0, 83, 67, 74,
				75, 83, 83, 85, 95, 25, 93, 90, 78, 73, 91, 85, 89, 82, 87, 67, 81, 21, 108, 121, 103, 100, 46, 116,
				60, 112, 34, 112, 116, 110, 116, 98, 86, 106, 117, 111, 74, 124, 115, 112, 106, 116, 124, 116, 48,
				114, 115, 101, 96, 124, 12, 2, 11, 8, 26, 10, 76, 11, 16, 12, 13, 65, 29, 87, 25, 69, 9, 15, 23, 11,
				27, 95, 20, 28, 1, 83, 18, 20, 19, 25, 84, 22, 37, 38, 56, 37, 43, 59, 41, 41, 98, 52, 41, 53, 46,
				103, 37, 43, 122, 62, 42, 43, 49, 45, 124, 38, 99, 46, 43, 99, 43, 3, 60, 48, 138, 200, 205, 219, 218,
				143, 220, 204, 214, 203, 128, 129, 142, 212, 193, 198, 213, 213, 220, 153, 223, 205, 219, 200, 223,
				214, 222, 197, 159, 151, 213, 219, 238, 164, 231, 251, 174, 252, 248, 226, 240, 230, 160, 161, 174,
				243, 236, 236, 232, 255, 184, 248, 236, 248, 233, 240, 247, 253, 228, 184, 182, 254, 231, 181, 132,
				132, 156, 201, 152, 142, 128, 132, 134, 176, 185, 178, 178, 162, 169, 163, 179, 169, 189, 191, 177,
				167, 211, 153, 128, 133, 175, 146, 154, 146, 149, 155, 191, 187, 151, 187, 171, 173, 163, 162, 182,
				236, 163, 173, 163, 166, 170, 154, 168, 174, 182, 182, 171, 188, 185, 242, 160, 182, 189, 190, 160,
				178, 151, 176, 88, 95, 7, 74, 75, 93, 88, 114, 77, 79, 68, 126, 83, 73, 77, 75, 73, 79, 89, 85, 82,
				107, 78, 68, 91, 93, 87, 17, 66, 88, 20, 71, 111, 102, 103, 127, 107, 47, 111, 104, 112, 119, 105,
				103, 111, 100, 101, 113, 127, 104, 75, 74, 82, 77, 121, 112, 125, 101, 121, 127, 113, 55, 119, 112,
				24, 31, 1, 15, 7, 12, 13, 25, 7, 16, 64, 9, 7, 20, 68, 7, 31, 30, 22, 89, 29, 16, 17, 13, 30, 22, 4,
				20, 18, 54, 16, 18, 63, 42, 58, 45, 110, 28, 41, 63, 52, 42, 35, 36, 7, 35, 35, 48, 59, 41, 60, 24,
				57, 58, 50, 41, 13, 107, 99, 100, 97, 103, 97, 97, 152, 134, 235, 156, 232, 151, 129, 153, 149, 225,
				225, 140, 228, 159, 145, 145, 151, 255, 250, 143, 136, 143, 255, 140, 135, 131, 128, 243, 244, 246,
				208, 210, 255, 234, 250, 237, 221, 249, 239};
			int index;
			// The loop covers the whole array, so its length, not the getters, decides how many
			// bytes are restored.
			for(index=0; index < EncodedBytes.Length; index++)
			{
				// Each byte is XORed with the low 8 bits of its index and with 170. Because XOR
				// undoes itself, a new byte is stored using the same expression on its absolute
				// index. The key repeats every 256 bytes: index 300 casts to (byte)44, the same
				// key as index 44.
				EncodedBytes[index] = (byte)( EncodedBytes[index] ^ (byte)(index) ^ 170 );
			}
		}

		/// <summary>
		/// Decodes length bytes from offset and writes the string to StringCache[cacheIndex] before
		/// returning it, so each getter decodes once. Length counts bytes, not characters, so a
		/// slice with multi-byte characters yields a shorter string. cacheIndex must match the
		/// calling getter's own slot. Otherwise that slot stays null and is decoded on every call,
		/// and another getter's slot gets this text.
		/// </summary>
		private static string Decode(int cacheIndex, int offset, int length)
		{
			String value;
			value = System.Text.Encoding.UTF8.GetString(EncodedBytes, offset, length );
			StringCache[cacheIndex] = value;
			return value;
		}	
		/// <summary>
		/// Pattern for every getter: ?? returns the cached string when non-null and otherwise
		/// decodes. Here 30 bytes start at 0, so GetText01 begins at 0 + 30 = 30.
		/// </summary>
		public static string GetText00()
		{
			return StringCache[0] ?? Decode( 0, 0 /* 0 */, 30 );
		}

		public static string GetText01()
		{
			return StringCache[1] ?? Decode( 1, 30 /* 1E */, 23 );
		}

		public static string GetText02()
		{
			return StringCache[2] ?? Decode( 2, 53 /* 35 */, 32 );
		}

		/// <summary>
		/// One-byte slice that Run uses as the separator when joining the arguments for the log.
		/// </summary>
		public static string GetText03()
		{
			return StringCache[3] ?? Decode( 3, 85 /* 55 */, 1 );
		}

		public static string GetText04()
		{
			return StringCache[4] ?? Decode( 4, 86 /* 56 */, 54 );
		}

		/// <summary>
		/// Message that Run logs together with a caught exception.
		/// </summary>
		public static string GetText05()
		{
			return StringCache[5] ?? Decode( 5, 140 /* 8C */, 42 );
		}

		/// <summary>
		/// Passed to the file listener in InitializeLogging.
		/// </summary>
		public static string GetText06()
		{
			return StringCache[6] ?? Decode( 6, 182 /* B6 */, 9 );
		}

		/// <summary>
		/// GetText07 to GetText32 are the lines PrintUsage appends, in getter order except for the
		/// repeated ones.
		/// </summary>
		public static string GetText07()
		{
			return StringCache[7] ?? Decode( 7, 191 /* BF */, 6 );
		}

		public static string GetText08()
		{
			return StringCache[8] ?? Decode( 8, 197 /* C5 */, 38 );
		}

		/// <summary>
		/// Zero-length slice at 235. It decodes to an empty, non-null string, so it is cached like
		/// the others, and its offset equals GetText10's.
		/// </summary>
		public static string GetText09()
		{
			return StringCache[9] ?? Decode( 9, 235 /* EB */, 0 );
		}

		public static string GetText10()
		{
			return StringCache[10] ?? Decode( 10, 235 /* EB */, 11 );
		}

		public static string GetText11()
		{
			return StringCache[11] ?? Decode( 11, 246 /* F6 */, 27 );
		}

		public static string GetText12()
		{
			return StringCache[12] ?? Decode( 12, 273 /* 111 */, 27 );
		}

		public static string GetText13()
		{
			return StringCache[13] ?? Decode( 13, 300 /* 12C */, 60 );
		}

		public static string GetText14()
		{
			return StringCache[14] ?? Decode( 14, 360 /* 168 */, 56 );
		}

		public static string GetText15()
		{
			return StringCache[15] ?? Decode( 15, 416 /* 1A0 */, 28 );
		}

		public static string GetText16()
		{
			return StringCache[16] ?? Decode( 16, 444 /* 1BC */, 53 );
		}

		/// <summary>
		/// The longest slice: 140 bytes from 497, ending at 637 where GetText18 starts.
		/// </summary>
		public static string GetText17()
		{
			return StringCache[17] ?? Decode( 17, 497 /* 1F1 */, 140 );
		}

		public static string GetText18()
		{
			return StringCache[18] ?? Decode( 18, 637 /* 27D */, 40 );
		}

		public static string GetText19()
		{
			return StringCache[19] ?? Decode( 19, 677 /* 2A5 */, 42 );
		}

		public static string GetText20()
		{
			return StringCache[20] ?? Decode( 20, 719 /* 2CF */, 29 );
		}

		public static string GetText21()
		{
			return StringCache[21] ?? Decode( 21, 748 /* 2EC */, 60 );
		}

		public static string GetText22()
		{
			return StringCache[22] ?? Decode( 22, 808 /* 328 */, 45 );
		}

		public static string GetText23()
		{
			return StringCache[23] ?? Decode( 23, 853 /* 355 */, 116 );
		}

		public static string GetText24()
		{
			return StringCache[24] ?? Decode( 24, 969 /* 3C9 */, 15 );
		}

		public static string GetText25()
		{
			return StringCache[25] ?? Decode( 25, 984 /* 3D8 */, 12 );
		}

		public static string GetText26()
		{
			return StringCache[26] ?? Decode( 26, 996 /* 3E4 */, 6 );
		}

		public static string GetText27()
		{
			return StringCache[27] ?? Decode( 27, 1002 /* 3EA */, 14 );
		}

		public static string GetText28()
		{
			return StringCache[28] ?? Decode( 28, 1016 /* 3F8 */, 6 );
		}

		public static string GetText29()
		{
			return StringCache[29] ?? Decode( 29, 1022 /* 3FE */, 81 );
		}

		public static string GetText30()
		{
			return StringCache[30] ?? Decode( 30, 1103 /* 44F */, 17 );
		}

		public static string GetText31()
		{
			return StringCache[31] ?? Decode( 31, 1120 /* 460 */, 20 );
		}

		public static string GetText32()
		{
			return StringCache[32] ?? Decode( 32, 1140 /* 474 */, 104 );
		}

		/// <summary>
		/// Logged when the tools executable is missing, with the directory and the path as
		/// arguments.
		/// </summary>
		public static string GetText33()
		{
			return StringCache[33] ?? Decode( 33, 1244 /* 4DC */, 88 );
		}

		/// <summary>
		/// Compared with the Path.GetExtension result when filtering files in
		/// ImportCertificatesFromDirectory.
		/// </summary>
		public static string GetText34()
		{
			return StringCache[34] ?? Decode( 34, 1332 /* 534 */, 4 );
		}

		public static string GetText35()
		{
			return StringCache[35] ?? Decode( 35, 1336 /* 538 */, 29 );
		}

		public static string GetText36()
		{
			return StringCache[36] ?? Decode( 36, 1365 /* 555 */, 25 );
		}

		/// <summary>
		/// Logged with the number of CertificateStores entries before UninstallFromStores loops.
		/// </summary>
		public static string GetText37()
		{
			return StringCache[37] ?? Decode( 37, 1390 /* 56E */, 23 );
		}

		public static string GetText38()
		{
			return StringCache[38] ?? Decode( 38, 1413 /* 585 */, 41 );
		}

		/// <summary>
		/// System store name that UninstallFromStores passes, and the fallback for a null argument
		/// in UninstallCertificate.
		/// </summary>
		public static string GetText39()
		{
			return StringCache[39] ?? Decode( 39, 1454 /* 5AE */, 4 );
		}

		public static string GetText40()
		{
			return StringCache[40] ?? Decode( 40, 1458 /* 5B2 */, 75 );
		}

		/// <summary>
		/// GetText41 to GetText43 surround the path and store type in the ArgumentException message
		/// of UninstallCertificate.
		/// </summary>
		public static string GetText41()
		{
			return StringCache[41] ?? Decode( 41, 1533 /* 5FD */, 14 );
		}

		public static string GetText42()
		{
			return StringCache[42] ?? Decode( 42, 1547 /* 60B */, 32 );
		}

		public static string GetText43()
		{
			return StringCache[43] ?? Decode( 43, 1579 /* 62B */, 30 );
		}

		/// <summary>
		/// GetText44 and GetText45 are the two CertificateStores entries.
		/// </summary>
		public static string GetText44()
		{
			return StringCache[44] ?? Decode( 44, 1609 /* 649 */, 6 );
		}

		public static string GetText45()
		{
			return StringCache[45] ?? Decode( 45, 1615 /* 64F */, 7 );
		}

		/// <summary>
		/// GetText46 to GetText49 are the four ActionMap keys; equal texts among them would make
		/// the dictionary initializer throw.
		/// </summary>
		public static string GetText46()
		{
			return StringCache[46] ?? Decode( 46, 1622 /* 656 */, 19 );
		}

		public static string GetText47()
		{
			return StringCache[47] ?? Decode( 47, 1641 /* 669 */, 14 );
		}

		public static string GetText48()
		{
			return StringCache[48] ?? Decode( 48, 1655 /* 677 */, 11 );
		}

		public static string GetText49()
		{
			return StringCache[49] ?? Decode( 49, 1666 /* 682 */, 19 );
		}

		public static string GetText50()
		{
			return StringCache[50] ?? Decode( 50, 1685 /* 695 */, 29 );
		}

		/// <summary>
		/// Subfolder joined to ProgramDataDirectory by ImportLegacyCertificatesAction.
		/// </summary>
		public static string GetText51()
		{
			return StringCache[51] ?? Decode( 51, 1714 /* 6B2 */, 3 );
		}

		public static string GetText52()
		{
			return StringCache[52] ?? Decode( 52, 1717 /* 6B5 */, 40 );
		}

		/// <summary>
		/// GetText53 to GetText55 supply the service name, mutex id and process name in
		/// ResolverParameters.
		/// </summary>
		public static string GetText53()
		{
			return StringCache[53] ?? Decode( 53, 1757 /* 6DD */, 15 );
		}

		public static string GetText54()
		{
			return StringCache[54] ?? Decode( 54, 1772 /* 6EC */, 49 );
		}

		/// <summary>
		/// Last slice: 10 bytes from 1821, so the used bytes end at 1831. A new string would start
		/// at 1831 and need cache slot 56.
		/// </summary>
		public static string GetText55()
		{
			return StringCache[55] ?? Decode( 55, 1821 /* 71D */, 10 );
		}


	}
}
