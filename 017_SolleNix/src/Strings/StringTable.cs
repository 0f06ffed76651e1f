/*
 * Serves a fixed set of text values that are stored back to back as UTF-8 bytes in one shared byte
 * array and turned into strings only when first requested. Each numbered accessor passes its own
 * slot number, byte offset and byte length to Decode. Decode converts that slice, stores the
 * result in the matching Cache slot and returns it, so later calls find the slot filled and skip
 * decoding. Data and Cache are assigned outside this class, and both must be in place before any
 * accessor runs. The slices follow index order with no gaps or overlaps, so each slot starts where
 * the one before it ends, and the last one ends at byte 12496.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Strings
{
	/// <summary>
	/// The class declares only static fields, so these layout and character-set settings have no
	/// instance fields to arrange. All of its state lives in Data and Cache.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Holds the UTF-8 bytes of every value in one run. There is no initializer, so it stays
		/// null until it is assigned, and any first call made before then fails inside Decode. It
		/// must be at least 12496 bytes long, the end of String375's slice (12453 + 43), or the
		/// later accessors throw ArgumentOutOfRangeException. Changing its bytes after a slot has
		/// been decoded does not change the cached string for that slot.
		/// </summary>
		internal static byte[] Data;

		/// <summary>
		/// Has one slot per accessor, indexed by the number in the accessor's name, so it needs at
		/// least 376 entries (0 through 375). A null slot means the value has not been decoded yet.
		/// Any non-null value, including an empty string, is returned as it is. It also has no
		/// initializer, so reading it while it is still null throws NullReferenceException before
		/// Decode is reached. Assigning a fresh array clears every cached value and forces decoding
		/// again.
		/// </summary>
		internal static string[] Cache;

		/// <summary>
		/// Decodes length bytes of Data starting at offset and fills slot index with the result.
		/// Offset and length count bytes, not characters. A multi-byte UTF-8 sequence yields a
		/// single character, so the returned string can be shorter than length. Nothing checks that
		/// index matches the calling accessor, so passing another number would fill the wrong slot.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string text;
			// Encoding.UTF8 replaces malformed byte sequences with U+FFFD instead of throwing. A
			// slice boundary that cuts through a multi-byte character therefore still yields a
			// string, with replacement characters at the cut. A range that runs past the end of
			// Data throws, and the slot stays null.
			text = Encoding.UTF8.GetString(StringTable.Data, offset, length);
			// Storing the string before returning it is what makes later calls cheap: the
			// accessor's ?? test then sees a non-null slot and never calls Decode for that index
			// again. If two threads reach an empty slot at once, each can decode and store. Both
			// strings hold the same text, and the slot keeps whichever was written last.
			StringTable.Cache[index] = text;
			// Returns the reference it just stored, so the first caller gets the same instance
			// that later callers read from Cache, unless a concurrent store replaced it.
			return text;
		}

		/// <summary>
		/// Slot 0 covers bytes 0 through 36, the first 37 bytes of Data. Every accessor below has
		/// this same shape and differs only in its three numbers.
		/// </summary>
		public static string String0()
		{
			// When Cache[0] already holds a string, Decode is never evaluated. The offset and
			// length literals therefore matter only on the first call for a slot, or after that
			// slot is set back to null.
			return StringTable.Cache[0] ?? StringTable.Decode(0, 0, 37);
		}

		/// <summary>
		/// Starts at byte 37, exactly where String0's 37 bytes end, and its 6 bytes end at 43,
		/// where String2 begins. Each offset equals the previous offset plus the previous length.
		/// If one length changes, every later offset must move by the same amount.
		/// </summary>
		public static string String1()
		{
			return StringTable.Cache[1] ?? StringTable.Decode(1, 37, 6);
		}

		/// <summary>
		/// Covers bytes 43 through 57, and 43 + 15 = 58 is String3's offset.
		/// </summary>
		public static string String2()
		{
			return StringTable.Cache[2] ?? StringTable.Decode(2, 43, 15);
		}

		/// <summary>
		/// At 140 bytes this is the largest slice in the table, covering bytes 58 through 197. The
		/// next slice starts at 58 + 140 = 198.
		/// </summary>
		public static string String3()
		{
			return StringTable.Cache[3] ?? StringTable.Decode(3, 58, 140);
		}

		/// <summary>
		/// Covers bytes 198 + 15 = 213 exclusive, which leaves the one-byte slots String5 and
		/// String6 at 213 and 214.
		/// </summary>
		public static string String4()
		{
			return StringTable.Cache[4] ?? StringTable.Decode(4, 198, 15);
		}

		/// <summary>
		/// A single-byte slice decodes to one character when the byte is below 0x80. A lone byte at
		/// 0x80 or above is not valid UTF-8 by itself and comes back as U+FFFD.
		/// </summary>
		public static string String5()
		{
			return StringTable.Cache[5] ?? StringTable.Decode(5, 213, 1);
		}

		public static string String6()
		{
			return StringTable.Cache[6] ?? StringTable.Decode(6, 214, 1);
		}

		/// <summary>
		/// Its 8 bytes run from 215 to 222, ending at 223, where both String8 and String9 begin.
		/// </summary>
		public static string String7()
		{
			return StringTable.Cache[7] ?? StringTable.Decode(7, 215, 8);
		}

		/// <summary>
		/// Length 0 means this slot consumes no bytes. GetString with a count of zero returns an
		/// empty string, which is non-null, so it is cached after the first call like any other
		/// value.
		/// </summary>
		public static string String8()
		{
			return StringTable.Cache[8] ?? StringTable.Decode(8, 223, 0);
		}

		/// <summary>
		/// Shares offset 223 with String8 only because that slice is empty. Its own 6 bytes end at
		/// 229.
		/// </summary>
		public static string String9()
		{
			return StringTable.Cache[9] ?? StringTable.Decode(9, 223, 6);
		}

		/// <summary>
		/// Covers bytes 229 to 240, and 229 + 12 = 241 starts String11.
		/// </summary>
		public static string String10()
		{
			return StringTable.Cache[10] ?? StringTable.Decode(10, 229, 12);
		}

		/// <summary>
		/// 241 + 7 = 248, where the two-byte String12 sits before String13 at 250.
		/// </summary>
		public static string String11()
		{
			return StringTable.Cache[11] ?? StringTable.Decode(11, 241, 7);
		}

		public static string String12()
		{
			return StringTable.Cache[12] ?? StringTable.Decode(12, 248, 2);
		}

		/// <summary>
		/// Covers bytes 250 to 260, and 250 + 11 = 261 begins a pair of one-byte slices at 261 and
		/// 262.
		/// </summary>
		public static string String13()
		{
			return StringTable.Cache[13] ?? StringTable.Decode(13, 250, 11);
		}

		/// <summary>
		/// String14, String15, String17, String18 and the other one-byte slots each advance the
		/// offset by exactly one, for example 261 to 262 to 263.
		/// </summary>
		public static string String14()
		{
			return StringTable.Cache[14] ?? StringTable.Decode(14, 261, 1);
		}

		public static string String15()
		{
			return StringTable.Cache[15] ?? StringTable.Decode(15, 262, 1);
		}

		/// <summary>
		/// 263 + 13 = 276, the offset of the one-byte String17, followed by String18 at 277.
		/// </summary>
		public static string String16()
		{
			return StringTable.Cache[16] ?? StringTable.Decode(16, 263, 13);
		}

		public static string String17()
		{
			return StringTable.Cache[17] ?? StringTable.Decode(17, 276, 1);
		}

		public static string String18()
		{
			return StringTable.Cache[18] ?? StringTable.Decode(18, 277, 1);
		}

		/// <summary>
		/// Covers bytes 278 to 288, and 278 + 11 = 289 is String20's single byte.
		/// </summary>
		public static string String19()
		{
			return StringTable.Cache[19] ?? StringTable.Decode(19, 278, 11);
		}

		public static string String20()
		{
			return StringTable.Cache[20] ?? StringTable.Decode(20, 289, 1);
		}

		/// <summary>
		/// 290 + 14 = 304, followed by one byte at 304 and String23 at 305.
		/// </summary>
		public static string String21()
		{
			return StringTable.Cache[21] ?? StringTable.Decode(21, 290, 14);
		}

		public static string String22()
		{
			return StringTable.Cache[22] ?? StringTable.Decode(22, 304, 1);
		}

		/// <summary>
		/// Covers bytes 305 to 316 and sits between one-byte slots at 304 and 317.
		/// </summary>
		public static string String23()
		{
			return StringTable.Cache[23] ?? StringTable.Decode(23, 305, 12);
		}

		public static string String24()
		{
			return StringTable.Cache[24] ?? StringTable.Decode(24, 317, 1);
		}

		/// <summary>
		/// 318 + 12 = 330, then one byte at 330 before the two-byte String27 at 331.
		/// </summary>
		public static string String25()
		{
			return StringTable.Cache[25] ?? StringTable.Decode(25, 318, 12);
		}

		public static string String26()
		{
			return StringTable.Cache[26] ?? StringTable.Decode(26, 330, 1);
		}

		/// <summary>
		/// String27 and String28 take two bytes each, at 331 and 333, and String29 starts at 335.
		/// Two bytes give one character when they form a single UTF-8 sequence, and two characters
		/// when both are below 0x80.
		/// </summary>
		public static string String27()
		{
			return StringTable.Cache[27] ?? StringTable.Decode(27, 331, 2);
		}

		public static string String28()
		{
			return StringTable.Cache[28] ?? StringTable.Decode(28, 333, 2);
		}

		/// <summary>
		/// 335 + 16 = 351 is String30's offset.
		/// </summary>
		public static string String29()
		{
			return StringTable.Cache[29] ?? StringTable.Decode(29, 335, 16);
		}

		/// <summary>
		/// Covers bytes 351 to 360, and 351 + 10 = 361 begins two one-byte slots.
		/// </summary>
		public static string String30()
		{
			return StringTable.Cache[30] ?? StringTable.Decode(30, 351, 10);
		}

		public static string String31()
		{
			return StringTable.Cache[31] ?? StringTable.Decode(31, 361, 1);
		}

		public static string String32()
		{
			return StringTable.Cache[32] ?? StringTable.Decode(32, 362, 1);
		}

		/// <summary>
		/// Covers bytes 363 to 368, ending at 369, where String34 begins.
		/// </summary>
		public static string String33()
		{
			return StringTable.Cache[33] ?? StringTable.Decode(33, 363, 6);
		}

		/// <summary>
		/// 369 + 9 = 378, after which three one-byte slots occupy 378, 379 and 380.
		/// </summary>
		public static string String34()
		{
			return StringTable.Cache[34] ?? StringTable.Decode(34, 369, 9);
		}

		public static string String35()
		{
			return StringTable.Cache[35] ?? StringTable.Decode(35, 378, 1);
		}

		public static string String36()
		{
			return StringTable.Cache[36] ?? StringTable.Decode(36, 379, 1);
		}

		public static string String37()
		{
			return StringTable.Cache[37] ?? StringTable.Decode(37, 380, 1);
		}

		/// <summary>
		/// Covers bytes 381 to 384, and String39's single byte follows at 385.
		/// </summary>
		public static string String38()
		{
			return StringTable.Cache[38] ?? StringTable.Decode(38, 381, 4);
		}

		public static string String39()
		{
			return StringTable.Cache[39] ?? StringTable.Decode(39, 385, 1);
		}

		/// <summary>
		/// Covers three bytes, 386 to 388, and ends where String41 starts at 389.
		/// </summary>
		public static string String40()
		{
			return StringTable.Cache[40] ?? StringTable.Decode(40, 386, 3);
		}

		public static string String41()
		{
			return StringTable.Cache[41] ?? StringTable.Decode(41, 389, 10);
		}

		public static string String42()
		{
			return StringTable.Cache[42] ?? StringTable.Decode(42, 399, 9);
		}

		/// <summary>
		/// 408 + 31 = 439, the offset of the four-byte String44.
		/// </summary>
		public static string String43()
		{
			return StringTable.Cache[43] ?? StringTable.Decode(43, 408, 31);
		}

		public static string String44()
		{
			return StringTable.Cache[44] ?? StringTable.Decode(44, 439, 4);
		}

		/// <summary>
		/// Covers bytes 443 to 506, and 443 + 64 = 507 is String46's start.
		/// </summary>
		public static string String45()
		{
			return StringTable.Cache[45] ?? StringTable.Decode(45, 443, 64);
		}

		public static string String46()
		{
			return StringTable.Cache[46] ?? StringTable.Decode(46, 507, 10);
		}

		/// <summary>
		/// One of the longer slices: 517 + 114 = 631, where String48 starts.
		/// </summary>
		public static string String47()
		{
			return StringTable.Cache[47] ?? StringTable.Decode(47, 517, 114);
		}

		/// <summary>
		/// 631 + 77 = 708, followed by the five-byte String49.
		/// </summary>
		public static string String48()
		{
			return StringTable.Cache[48] ?? StringTable.Decode(48, 631, 77);
		}

		public static string String49()
		{
			return StringTable.Cache[49] ?? StringTable.Decode(49, 708, 5);
		}

		public static string String50()
		{
			return StringTable.Cache[50] ?? StringTable.Decode(50, 713, 10);
		}

		public static string String51()
		{
			return StringTable.Cache[51] ?? StringTable.Decode(51, 723, 2);
		}

		/// <summary>
		/// Covers bytes 725 to 728, and String53 starts at 729.
		/// </summary>
		public static string String52()
		{
			return StringTable.Cache[52] ?? StringTable.Decode(52, 725, 4);
		}

		public static string String53()
		{
			return StringTable.Cache[53] ?? StringTable.Decode(53, 729, 7);
		}

		public static string String54()
		{
			return StringTable.Cache[54] ?? StringTable.Decode(54, 736, 1);
		}

		public static string String55()
		{
			return StringTable.Cache[55] ?? StringTable.Decode(55, 737, 4);
		}

		public static string String56()
		{
			return StringTable.Cache[56] ?? StringTable.Decode(56, 741, 4);
		}

		public static string String57()
		{
			return StringTable.Cache[57] ?? StringTable.Decode(57, 745, 5);
		}

		/// <summary>
		/// 750 + 7 = 757, and String59 covers another 7 bytes up to 764.
		/// </summary>
		public static string String58()
		{
			return StringTable.Cache[58] ?? StringTable.Decode(58, 750, 7);
		}

		public static string String59()
		{
			return StringTable.Cache[59] ?? StringTable.Decode(59, 757, 7);
		}

		public static string String60()
		{
			return StringTable.Cache[60] ?? StringTable.Decode(60, 764, 5);
		}

		public static string String61()
		{
			return StringTable.Cache[61] ?? StringTable.Decode(61, 769, 1);
		}

		public static string String62()
		{
			return StringTable.Cache[62] ?? StringTable.Decode(62, 770, 8);
		}

		/// <summary>
		/// Covers bytes 778 to 782, and String64 starts at 783.
		/// </summary>
		public static string String63()
		{
			return StringTable.Cache[63] ?? StringTable.Decode(63, 778, 5);
		}

		public static string String64()
		{
			return StringTable.Cache[64] ?? StringTable.Decode(64, 783, 3);
		}

		/// <summary>
		/// String65 through String68 are four consecutive two-byte slices at 786, 788, 790 and 792.
		/// </summary>
		public static string String65()
		{
			return StringTable.Cache[65] ?? StringTable.Decode(65, 786, 2);
		}

		public static string String66()
		{
			return StringTable.Cache[66] ?? StringTable.Decode(66, 788, 2);
		}

		public static string String67()
		{
			return StringTable.Cache[67] ?? StringTable.Decode(67, 790, 2);
		}

		public static string String68()
		{
			return StringTable.Cache[68] ?? StringTable.Decode(68, 792, 2);
		}

		/// <summary>
		/// String69, String70 and String71 take one byte each at 794, 795 and 796, so String72
		/// starts at 797.
		/// </summary>
		public static string String69()
		{
			return StringTable.Cache[69] ?? StringTable.Decode(69, 794, 1);
		}

		public static string String70()
		{
			return StringTable.Cache[70] ?? StringTable.Decode(70, 795, 1);
		}

		public static string String71()
		{
			return StringTable.Cache[71] ?? StringTable.Decode(71, 796, 1);
		}

		/// <summary>
		/// 797 + 48 = 845, the offset of String73.
		/// </summary>
		public static string String72()
		{
			return StringTable.Cache[72] ?? StringTable.Decode(72, 797, 48);
		}

		public static string String73()
		{
			return StringTable.Cache[73] ?? StringTable.Decode(73, 845, 22);
		}

		/// <summary>
		/// Covers bytes 867 to 964, and 867 + 98 = 965 is String75's start.
		/// </summary>
		public static string String74()
		{
			return StringTable.Cache[74] ?? StringTable.Decode(74, 867, 98);
		}

		public static string String75()
		{
			return StringTable.Cache[75] ?? StringTable.Decode(75, 965, 47);
		}

		/// <summary>
		/// 1012 + 38 = 1050, followed by the ten-byte String77.
		/// </summary>
		public static string String76()
		{
			return StringTable.Cache[76] ?? StringTable.Decode(76, 1012, 38);
		}

		public static string String77()
		{
			return StringTable.Cache[77] ?? StringTable.Decode(77, 1050, 10);
		}

		/// <summary>
		/// Covers bytes 1060 to 1115, and String79 starts at 1116.
		/// </summary>
		public static string String78()
		{
			return StringTable.Cache[78] ?? StringTable.Decode(78, 1060, 56);
		}

		public static string String79()
		{
			return StringTable.Cache[79] ?? StringTable.Decode(79, 1116, 40);
		}

		/// <summary>
		/// 1156 + 67 = 1223, where String81 begins.
		/// </summary>
		public static string String80()
		{
			return StringTable.Cache[80] ?? StringTable.Decode(80, 1156, 67);
		}

		public static string String81()
		{
			return StringTable.Cache[81] ?? StringTable.Decode(81, 1223, 38);
		}

		public static string String82()
		{
			return StringTable.Cache[82] ?? StringTable.Decode(82, 1261, 29);
		}

		public static string String83()
		{
			return StringTable.Cache[83] ?? StringTable.Decode(83, 1290, 43);
		}

		/// <summary>
		/// Covers bytes 1333 to 1421, and 1333 + 89 = 1422 is String85's offset.
		/// </summary>
		public static string String84()
		{
			return StringTable.Cache[84] ?? StringTable.Decode(84, 1333, 89);
		}

		public static string String85()
		{
			return StringTable.Cache[85] ?? StringTable.Decode(85, 1422, 39);
		}

		public static string String86()
		{
			return StringTable.Cache[86] ?? StringTable.Decode(86, 1461, 18);
		}

		public static string String87()
		{
			return StringTable.Cache[87] ?? StringTable.Decode(87, 1479, 39);
		}

		public static string String88()
		{
			return StringTable.Cache[88] ?? StringTable.Decode(88, 1518, 20);
		}

		public static string String89()
		{
			return StringTable.Cache[89] ?? StringTable.Decode(89, 1538, 7);
		}

		/// <summary>
		/// 1545 + 14 = 1559, where String91 begins.
		/// </summary>
		public static string String90()
		{
			return StringTable.Cache[90] ?? StringTable.Decode(90, 1545, 14);
		}

		public static string String91()
		{
			return StringTable.Cache[91] ?? StringTable.Decode(91, 1559, 15);
		}

		public static string String92()
		{
			return StringTable.Cache[92] ?? StringTable.Decode(92, 1574, 8);
		}

		public static string String93()
		{
			return StringTable.Cache[93] ?? StringTable.Decode(93, 1582, 6);
		}

		public static string String94()
		{
			return StringTable.Cache[94] ?? StringTable.Decode(94, 1588, 5);
		}

		public static string String95()
		{
			return StringTable.Cache[95] ?? StringTable.Decode(95, 1593, 11);
		}

		/// <summary>
		/// Covers bytes 1604 to 1676, and String97 starts at 1677.
		/// </summary>
		public static string String96()
		{
			return StringTable.Cache[96] ?? StringTable.Decode(96, 1604, 73);
		}

		public static string String97()
		{
			return StringTable.Cache[97] ?? StringTable.Decode(97, 1677, 48);
		}

		public static string String98()
		{
			return StringTable.Cache[98] ?? StringTable.Decode(98, 1725, 26);
		}

		public static string String99()
		{
			return StringTable.Cache[99] ?? StringTable.Decode(99, 1751, 36);
		}

		public static string String100()
		{
			return StringTable.Cache[100] ?? StringTable.Decode(100, 1787, 40);
		}

		/// <summary>
		/// 1827 + 53 = 1880, the offset of String102.
		/// </summary>
		public static string String101()
		{
			return StringTable.Cache[101] ?? StringTable.Decode(101, 1827, 53);
		}

		public static string String102()
		{
			return StringTable.Cache[102] ?? StringTable.Decode(102, 1880, 45);
		}

		public static string String103()
		{
			return StringTable.Cache[103] ?? StringTable.Decode(103, 1925, 31);
		}

		public static string String104()
		{
			return StringTable.Cache[104] ?? StringTable.Decode(104, 1956, 52);
		}

		public static string String105()
		{
			return StringTable.Cache[105] ?? StringTable.Decode(105, 2008, 10);
		}

		public static string String106()
		{
			return StringTable.Cache[106] ?? StringTable.Decode(106, 2018, 46);
		}

		public static string String107()
		{
			return StringTable.Cache[107] ?? StringTable.Decode(107, 2064, 43);
		}

		public static string String108()
		{
			return StringTable.Cache[108] ?? StringTable.Decode(108, 2107, 46);
		}

		public static string String109()
		{
			return StringTable.Cache[109] ?? StringTable.Decode(109, 2153, 39);
		}

		/// <summary>
		/// Covers bytes 2192 to 2260, and 2192 + 69 = 2261 starts String111.
		/// </summary>
		public static string String110()
		{
			return StringTable.Cache[110] ?? StringTable.Decode(110, 2192, 69);
		}

		public static string String111()
		{
			return StringTable.Cache[111] ?? StringTable.Decode(111, 2261, 61);
		}

		public static string String112()
		{
			return StringTable.Cache[112] ?? StringTable.Decode(112, 2322, 50);
		}

		public static string String113()
		{
			return StringTable.Cache[113] ?? StringTable.Decode(113, 2372, 53);
		}

		public static string String114()
		{
			return StringTable.Cache[114] ?? StringTable.Decode(114, 2425, 58);
		}

		public static string String115()
		{
			return StringTable.Cache[115] ?? StringTable.Decode(115, 2483, 54);
		}

		/// <summary>
		/// 2537 + 22 = 2559, where String117 starts.
		/// </summary>
		public static string String116()
		{
			return StringTable.Cache[116] ?? StringTable.Decode(116, 2537, 22);
		}

		public static string String117()
		{
			return StringTable.Cache[117] ?? StringTable.Decode(117, 2559, 15);
		}

		public static string String118()
		{
			return StringTable.Cache[118] ?? StringTable.Decode(118, 2574, 32);
		}

		public static string String119()
		{
			return StringTable.Cache[119] ?? StringTable.Decode(119, 2606, 13);
		}

		public static string String120()
		{
			return StringTable.Cache[120] ?? StringTable.Decode(120, 2619, 16);
		}

		public static string String121()
		{
			return StringTable.Cache[121] ?? StringTable.Decode(121, 2635, 24);
		}

		/// <summary>
		/// Covers bytes 2659 to 2723, and String123 begins at 2724.
		/// </summary>
		public static string String122()
		{
			return StringTable.Cache[122] ?? StringTable.Decode(122, 2659, 65);
		}

		public static string String123()
		{
			return StringTable.Cache[123] ?? StringTable.Decode(123, 2724, 41);
		}

		public static string String124()
		{
			return StringTable.Cache[124] ?? StringTable.Decode(124, 2765, 69);
		}

		public static string String125()
		{
			return StringTable.Cache[125] ?? StringTable.Decode(125, 2834, 15);
		}

		public static string String126()
		{
			return StringTable.Cache[126] ?? StringTable.Decode(126, 2849, 14);
		}

		public static string String127()
		{
			return StringTable.Cache[127] ?? StringTable.Decode(127, 2863, 41);
		}

		/// <summary>
		/// 2904 + 74 = 2978, the offset of String129.
		/// </summary>
		public static string String128()
		{
			return StringTable.Cache[128] ?? StringTable.Decode(128, 2904, 74);
		}

		public static string String129()
		{
			return StringTable.Cache[129] ?? StringTable.Decode(129, 2978, 71);
		}

		public static string String130()
		{
			return StringTable.Cache[130] ?? StringTable.Decode(130, 3049, 47);
		}

		public static string String131()
		{
			return StringTable.Cache[131] ?? StringTable.Decode(131, 3096, 36);
		}

		public static string String132()
		{
			return StringTable.Cache[132] ?? StringTable.Decode(132, 3132, 63);
		}

		public static string String133()
		{
			return StringTable.Cache[133] ?? StringTable.Decode(133, 3195, 43);
		}

		public static string String134()
		{
			return StringTable.Cache[134] ?? StringTable.Decode(134, 3238, 29);
		}

		public static string String135()
		{
			return StringTable.Cache[135] ?? StringTable.Decode(135, 3267, 20);
		}

		/// <summary>
		/// At 117 bytes this is the second largest slice: 3287 + 117 = 3404.
		/// </summary>
		public static string String136()
		{
			return StringTable.Cache[136] ?? StringTable.Decode(136, 3287, 117);
		}

		public static string String137()
		{
			return StringTable.Cache[137] ?? StringTable.Decode(137, 3404, 21);
		}

		public static string String138()
		{
			return StringTable.Cache[138] ?? StringTable.Decode(138, 3425, 31);
		}

		public static string String139()
		{
			return StringTable.Cache[139] ?? StringTable.Decode(139, 3456, 36);
		}

		public static string String140()
		{
			return StringTable.Cache[140] ?? StringTable.Decode(140, 3492, 19);
		}

		public static string String141()
		{
			return StringTable.Cache[141] ?? StringTable.Decode(141, 3511, 30);
		}

		public static string String142()
		{
			return StringTable.Cache[142] ?? StringTable.Decode(142, 3541, 28);
		}

		public static string String143()
		{
			return StringTable.Cache[143] ?? StringTable.Decode(143, 3569, 10);
		}

		/// <summary>
		/// A two-byte slice at 3579, between the ten-byte String143 and String145 at 3581.
		/// </summary>
		public static string String144()
		{
			return StringTable.Cache[144] ?? StringTable.Decode(144, 3579, 2);
		}

		public static string String145()
		{
			return StringTable.Cache[145] ?? StringTable.Decode(145, 3581, 44);
		}

		public static string String146()
		{
			return StringTable.Cache[146] ?? StringTable.Decode(146, 3625, 50);
		}

		public static string String147()
		{
			return StringTable.Cache[147] ?? StringTable.Decode(147, 3675, 49);
		}

		public static string String148()
		{
			return StringTable.Cache[148] ?? StringTable.Decode(148, 3724, 60);
		}

		/// <summary>
		/// 3784 + 87 = 3871, where String150 begins.
		/// </summary>
		public static string String149()
		{
			return StringTable.Cache[149] ?? StringTable.Decode(149, 3784, 87);
		}

		public static string String150()
		{
			return StringTable.Cache[150] ?? StringTable.Decode(150, 3871, 46);
		}

		public static string String151()
		{
			return StringTable.Cache[151] ?? StringTable.Decode(151, 3917, 50);
		}

		public static string String152()
		{
			return StringTable.Cache[152] ?? StringTable.Decode(152, 3967, 65);
		}

		public static string String153()
		{
			return StringTable.Cache[153] ?? StringTable.Decode(153, 4032, 64);
		}

		/// <summary>
		/// Covers bytes 4096 to 4196, and 4096 + 101 = 4197 is String155's offset.
		/// </summary>
		public static string String154()
		{
			return StringTable.Cache[154] ?? StringTable.Decode(154, 4096, 101);
		}

		public static string String155()
		{
			return StringTable.Cache[155] ?? StringTable.Decode(155, 4197, 72);
		}

		public static string String156()
		{
			return StringTable.Cache[156] ?? StringTable.Decode(156, 4269, 40);
		}

		public static string String157()
		{
			return StringTable.Cache[157] ?? StringTable.Decode(157, 4309, 71);
		}

		/// <summary>
		/// 4380 + 81 = 4461, the start of String159.
		/// </summary>
		public static string String158()
		{
			return StringTable.Cache[158] ?? StringTable.Decode(158, 4380, 81);
		}

		public static string String159()
		{
			return StringTable.Cache[159] ?? StringTable.Decode(159, 4461, 50);
		}

		public static string String160()
		{
			return StringTable.Cache[160] ?? StringTable.Decode(160, 4511, 47);
		}

		public static string String161()
		{
			return StringTable.Cache[161] ?? StringTable.Decode(161, 4558, 41);
		}

		public static string String162()
		{
			return StringTable.Cache[162] ?? StringTable.Decode(162, 4599, 31);
		}

		public static string String163()
		{
			return StringTable.Cache[163] ?? StringTable.Decode(163, 4630, 27);
		}

		public static string String164()
		{
			return StringTable.Cache[164] ?? StringTable.Decode(164, 4657, 28);
		}

		public static string String165()
		{
			return StringTable.Cache[165] ?? StringTable.Decode(165, 4685, 33);
		}

		public static string String166()
		{
			return StringTable.Cache[166] ?? StringTable.Decode(166, 4718, 28);
		}

		public static string String167()
		{
			return StringTable.Cache[167] ?? StringTable.Decode(167, 4746, 15);
		}

		/// <summary>
		/// Covers bytes 4761 to 4776, and String169 starts at 4777.
		/// </summary>
		public static string String168()
		{
			return StringTable.Cache[168] ?? StringTable.Decode(168, 4761, 16);
		}

		public static string String169()
		{
			return StringTable.Cache[169] ?? StringTable.Decode(169, 4777, 26);
		}

		public static string String170()
		{
			return StringTable.Cache[170] ?? StringTable.Decode(170, 4803, 24);
		}

		public static string String171()
		{
			return StringTable.Cache[171] ?? StringTable.Decode(171, 4827, 16);
		}

		public static string String172()
		{
			return StringTable.Cache[172] ?? StringTable.Decode(172, 4843, 26);
		}

		public static string String173()
		{
			return StringTable.Cache[173] ?? StringTable.Decode(173, 4869, 23);
		}

		public static string String174()
		{
			return StringTable.Cache[174] ?? StringTable.Decode(174, 4892, 18);
		}

		public static string String175()
		{
			return StringTable.Cache[175] ?? StringTable.Decode(175, 4910, 25);
		}

		public static string String176()
		{
			return StringTable.Cache[176] ?? StringTable.Decode(176, 4935, 25);
		}

		/// <summary>
		/// 4960 + 8 = 4968, and String178 then takes 6 bytes up to 4974.
		/// </summary>
		public static string String177()
		{
			return StringTable.Cache[177] ?? StringTable.Decode(177, 4960, 8);
		}

		public static string String178()
		{
			return StringTable.Cache[178] ?? StringTable.Decode(178, 4968, 6);
		}

		public static string String179()
		{
			return StringTable.Cache[179] ?? StringTable.Decode(179, 4974, 38);
		}

		public static string String180()
		{
			return StringTable.Cache[180] ?? StringTable.Decode(180, 5012, 32);
		}

		public static string String181()
		{
			return StringTable.Cache[181] ?? StringTable.Decode(181, 5044, 31);
		}

		public static string String182()
		{
			return StringTable.Cache[182] ?? StringTable.Decode(182, 5075, 28);
		}

		public static string String183()
		{
			return StringTable.Cache[183] ?? StringTable.Decode(183, 5103, 29);
		}

		public static string String184()
		{
			return StringTable.Cache[184] ?? StringTable.Decode(184, 5132, 33);
		}

		/// <summary>
		/// 5165 + 42 = 5207, the offset of String186.
		/// </summary>
		public static string String185()
		{
			return StringTable.Cache[185] ?? StringTable.Decode(185, 5165, 42);
		}

		public static string String186()
		{
			return StringTable.Cache[186] ?? StringTable.Decode(186, 5207, 28);
		}

		public static string String187()
		{
			return StringTable.Cache[187] ?? StringTable.Decode(187, 5235, 43);
		}

		public static string String188()
		{
			return StringTable.Cache[188] ?? StringTable.Decode(188, 5278, 36);
		}

		public static string String189()
		{
			return StringTable.Cache[189] ?? StringTable.Decode(189, 5314, 40);
		}

		public static string String190()
		{
			return StringTable.Cache[190] ?? StringTable.Decode(190, 5354, 27);
		}

		public static string String191()
		{
			return StringTable.Cache[191] ?? StringTable.Decode(191, 5381, 31);
		}

		public static string String192()
		{
			return StringTable.Cache[192] ?? StringTable.Decode(192, 5412, 40);
		}

		public static string String193()
		{
			return StringTable.Cache[193] ?? StringTable.Decode(193, 5452, 39);
		}

		public static string String194()
		{
			return StringTable.Cache[194] ?? StringTable.Decode(194, 5491, 41);
		}

		public static string String195()
		{
			return StringTable.Cache[195] ?? StringTable.Decode(195, 5532, 45);
		}

		/// <summary>
		/// Covers bytes 5577 to 5598, and String197 starts at 5599.
		/// </summary>
		public static string String196()
		{
			return StringTable.Cache[196] ?? StringTable.Decode(196, 5577, 22);
		}

		public static string String197()
		{
			return StringTable.Cache[197] ?? StringTable.Decode(197, 5599, 29);
		}

		public static string String198()
		{
			return StringTable.Cache[198] ?? StringTable.Decode(198, 5628, 28);
		}

		public static string String199()
		{
			return StringTable.Cache[199] ?? StringTable.Decode(199, 5656, 35);
		}

		public static string String200()
		{
			return StringTable.Cache[200] ?? StringTable.Decode(200, 5691, 26);
		}

		public static string String201()
		{
			return StringTable.Cache[201] ?? StringTable.Decode(201, 5717, 28);
		}

		public static string String202()
		{
			return StringTable.Cache[202] ?? StringTable.Decode(202, 5745, 35);
		}

		public static string String203()
		{
			return StringTable.Cache[203] ?? StringTable.Decode(203, 5780, 39);
		}

		public static string String204()
		{
			return StringTable.Cache[204] ?? StringTable.Decode(204, 5819, 30);
		}

		/// <summary>
		/// First of 28 consecutive 35-byte slices, String205 through String232. In that run, slot n
		/// starts at 5849 + 35 × (n − 205).
		/// </summary>
		public static string String205()
		{
			return StringTable.Cache[205] ?? StringTable.Decode(205, 5849, 35);
		}

		public static string String206()
		{
			return StringTable.Cache[206] ?? StringTable.Decode(206, 5884, 35);
		}

		public static string String207()
		{
			return StringTable.Cache[207] ?? StringTable.Decode(207, 5919, 35);
		}

		public static string String208()
		{
			return StringTable.Cache[208] ?? StringTable.Decode(208, 5954, 35);
		}

		public static string String209()
		{
			return StringTable.Cache[209] ?? StringTable.Decode(209, 5989, 35);
		}

		public static string String210()
		{
			return StringTable.Cache[210] ?? StringTable.Decode(210, 6024, 35);
		}

		public static string String211()
		{
			return StringTable.Cache[211] ?? StringTable.Decode(211, 6059, 35);
		}

		public static string String212()
		{
			return StringTable.Cache[212] ?? StringTable.Decode(212, 6094, 35);
		}

		public static string String213()
		{
			return StringTable.Cache[213] ?? StringTable.Decode(213, 6129, 35);
		}

		public static string String214()
		{
			return StringTable.Cache[214] ?? StringTable.Decode(214, 6164, 35);
		}

		public static string String215()
		{
			return StringTable.Cache[215] ?? StringTable.Decode(215, 6199, 35);
		}

		public static string String216()
		{
			return StringTable.Cache[216] ?? StringTable.Decode(216, 6234, 35);
		}

		public static string String217()
		{
			return StringTable.Cache[217] ?? StringTable.Decode(217, 6269, 35);
		}

		public static string String218()
		{
			return StringTable.Cache[218] ?? StringTable.Decode(218, 6304, 35);
		}

		public static string String219()
		{
			return StringTable.Cache[219] ?? StringTable.Decode(219, 6339, 35);
		}

		/// <summary>
		/// Applying that stride gives 5849 + 35 × 15 = 6374, which matches this slot's offset.
		/// </summary>
		public static string String220()
		{
			return StringTable.Cache[220] ?? StringTable.Decode(220, 6374, 35);
		}

		public static string String221()
		{
			return StringTable.Cache[221] ?? StringTable.Decode(221, 6409, 35);
		}

		public static string String222()
		{
			return StringTable.Cache[222] ?? StringTable.Decode(222, 6444, 35);
		}

		public static string String223()
		{
			return StringTable.Cache[223] ?? StringTable.Decode(223, 6479, 35);
		}

		public static string String224()
		{
			return StringTable.Cache[224] ?? StringTable.Decode(224, 6514, 35);
		}

		public static string String225()
		{
			return StringTable.Cache[225] ?? StringTable.Decode(225, 6549, 35);
		}

		public static string String226()
		{
			return StringTable.Cache[226] ?? StringTable.Decode(226, 6584, 35);
		}

		public static string String227()
		{
			return StringTable.Cache[227] ?? StringTable.Decode(227, 6619, 35);
		}

		public static string String228()
		{
			return StringTable.Cache[228] ?? StringTable.Decode(228, 6654, 35);
		}

		public static string String229()
		{
			return StringTable.Cache[229] ?? StringTable.Decode(229, 6689, 35);
		}

		public static string String230()
		{
			return StringTable.Cache[230] ?? StringTable.Decode(230, 6724, 35);
		}

		public static string String231()
		{
			return StringTable.Cache[231] ?? StringTable.Decode(231, 6759, 35);
		}

		public static string String232()
		{
			return StringTable.Cache[232] ?? StringTable.Decode(232, 6794, 35);
		}

		/// <summary>
		/// Breaks the 35-byte run with 38 bytes at 6829 (6794 + 35). String234 therefore starts at
		/// 6829 + 38 = 6867 rather than 6864.
		/// </summary>
		public static string String233()
		{
			return StringTable.Cache[233] ?? StringTable.Decode(233, 6829, 38);
		}

		/// <summary>
		/// Begins a second run of 14 slices of 35 bytes, String234 through String247, covering
		/// bytes 6867 to 7356.
		/// </summary>
		public static string String234()
		{
			return StringTable.Cache[234] ?? StringTable.Decode(234, 6867, 35);
		}

		public static string String235()
		{
			return StringTable.Cache[235] ?? StringTable.Decode(235, 6902, 35);
		}

		public static string String236()
		{
			return StringTable.Cache[236] ?? StringTable.Decode(236, 6937, 35);
		}

		public static string String237()
		{
			return StringTable.Cache[237] ?? StringTable.Decode(237, 6972, 35);
		}

		public static string String238()
		{
			return StringTable.Cache[238] ?? StringTable.Decode(238, 7007, 35);
		}

		public static string String239()
		{
			return StringTable.Cache[239] ?? StringTable.Decode(239, 7042, 35);
		}

		public static string String240()
		{
			return StringTable.Cache[240] ?? StringTable.Decode(240, 7077, 35);
		}

		public static string String241()
		{
			return StringTable.Cache[241] ?? StringTable.Decode(241, 7112, 35);
		}

		public static string String242()
		{
			return StringTable.Cache[242] ?? StringTable.Decode(242, 7147, 35);
		}

		public static string String243()
		{
			return StringTable.Cache[243] ?? StringTable.Decode(243, 7182, 35);
		}

		public static string String244()
		{
			return StringTable.Cache[244] ?? StringTable.Decode(244, 7217, 35);
		}

		public static string String245()
		{
			return StringTable.Cache[245] ?? StringTable.Decode(245, 7252, 35);
		}

		public static string String246()
		{
			return StringTable.Cache[246] ?? StringTable.Decode(246, 7287, 35);
		}

		public static string String247()
		{
			return StringTable.Cache[247] ?? StringTable.Decode(247, 7322, 35);
		}

		/// <summary>
		/// 6867 + 14 × 35 = 7357 is this slot's offset, and its 41 bytes end at 7398.
		/// </summary>
		public static string String248()
		{
			return StringTable.Cache[248] ?? StringTable.Decode(248, 7357, 41);
		}

		/// <summary>
		/// 7398 + 52 = 7450, where String250 starts.
		/// </summary>
		public static string String249()
		{
			return StringTable.Cache[249] ?? StringTable.Decode(249, 7398, 52);
		}

		public static string String250()
		{
			return StringTable.Cache[250] ?? StringTable.Decode(250, 7450, 27);
		}

		public static string String251()
		{
			return StringTable.Cache[251] ?? StringTable.Decode(251, 7477, 21);
		}

		public static string String252()
		{
			return StringTable.Cache[252] ?? StringTable.Decode(252, 7498, 34);
		}

		public static string String253()
		{
			return StringTable.Cache[253] ?? StringTable.Decode(253, 7532, 33);
		}

		public static string String254()
		{
			return StringTable.Cache[254] ?? StringTable.Decode(254, 7565, 23);
		}

		public static string String255()
		{
			return StringTable.Cache[255] ?? StringTable.Decode(255, 7588, 22);
		}

		public static string String256()
		{
			return StringTable.Cache[256] ?? StringTable.Decode(256, 7610, 25);
		}

		public static string String257()
		{
			return StringTable.Cache[257] ?? StringTable.Decode(257, 7635, 30);
		}

		/// <summary>
		/// Covers bytes 7665 to 7686, and String259 begins at 7687.
		/// </summary>
		public static string String258()
		{
			return StringTable.Cache[258] ?? StringTable.Decode(258, 7665, 22);
		}

		public static string String259()
		{
			return StringTable.Cache[259] ?? StringTable.Decode(259, 7687, 32);
		}

		public static string String260()
		{
			return StringTable.Cache[260] ?? StringTable.Decode(260, 7719, 28);
		}

		public static string String261()
		{
			return StringTable.Cache[261] ?? StringTable.Decode(261, 7747, 30);
		}

		public static string String262()
		{
			return StringTable.Cache[262] ?? StringTable.Decode(262, 7777, 20);
		}

		public static string String263()
		{
			return StringTable.Cache[263] ?? StringTable.Decode(263, 7797, 29);
		}

		public static string String264()
		{
			return StringTable.Cache[264] ?? StringTable.Decode(264, 7826, 21);
		}

		public static string String265()
		{
			return StringTable.Cache[265] ?? StringTable.Decode(265, 7847, 21);
		}

		/// <summary>
		/// String266 and String267 take 18 bytes each, at 7868 and 7886, so String268 starts at
		/// 7904.
		/// </summary>
		public static string String266()
		{
			return StringTable.Cache[266] ?? StringTable.Decode(266, 7868, 18);
		}

		public static string String267()
		{
			return StringTable.Cache[267] ?? StringTable.Decode(267, 7886, 18);
		}

		public static string String268()
		{
			return StringTable.Cache[268] ?? StringTable.Decode(268, 7904, 44);
		}

		public static string String269()
		{
			return StringTable.Cache[269] ?? StringTable.Decode(269, 7948, 37);
		}

		public static string String270()
		{
			return StringTable.Cache[270] ?? StringTable.Decode(270, 7985, 43);
		}

		public static string String271()
		{
			return StringTable.Cache[271] ?? StringTable.Decode(271, 8028, 36);
		}

		/// <summary>
		/// 8064 + 55 = 8119, the offset of String273.
		/// </summary>
		public static string String272()
		{
			return StringTable.Cache[272] ?? StringTable.Decode(272, 8064, 55);
		}

		public static string String273()
		{
			return StringTable.Cache[273] ?? StringTable.Decode(273, 8119, 48);
		}

		public static string String274()
		{
			return StringTable.Cache[274] ?? StringTable.Decode(274, 8167, 50);
		}

		public static string String275()
		{
			return StringTable.Cache[275] ?? StringTable.Decode(275, 8217, 43);
		}

		public static string String276()
		{
			return StringTable.Cache[276] ?? StringTable.Decode(276, 8260, 28);
		}

		public static string String277()
		{
			return StringTable.Cache[277] ?? StringTable.Decode(277, 8288, 26);
		}

		public static string String278()
		{
			return StringTable.Cache[278] ?? StringTable.Decode(278, 8314, 37);
		}

		public static string String279()
		{
			return StringTable.Cache[279] ?? StringTable.Decode(279, 8351, 31);
		}

		public static string String280()
		{
			return StringTable.Cache[280] ?? StringTable.Decode(280, 8382, 27);
		}

		public static string String281()
		{
			return StringTable.Cache[281] ?? StringTable.Decode(281, 8409, 38);
		}

		public static string String282()
		{
			return StringTable.Cache[282] ?? StringTable.Decode(282, 8447, 31);
		}

		public static string String283()
		{
			return StringTable.Cache[283] ?? StringTable.Decode(283, 8478, 53);
		}

		/// <summary>
		/// Covers bytes 8531 to 8576, and String285 starts at 8577.
		/// </summary>
		public static string String284()
		{
			return StringTable.Cache[284] ?? StringTable.Decode(284, 8531, 46);
		}

		public static string String285()
		{
			return StringTable.Cache[285] ?? StringTable.Decode(285, 8577, 51);
		}

		public static string String286()
		{
			return StringTable.Cache[286] ?? StringTable.Decode(286, 8628, 44);
		}

		public static string String287()
		{
			return StringTable.Cache[287] ?? StringTable.Decode(287, 8672, 46);
		}

		public static string String288()
		{
			return StringTable.Cache[288] ?? StringTable.Decode(288, 8718, 39);
		}

		public static string String289()
		{
			return StringTable.Cache[289] ?? StringTable.Decode(289, 8757, 45);
		}

		public static string String290()
		{
			return StringTable.Cache[290] ?? StringTable.Decode(290, 8802, 38);
		}

		public static string String291()
		{
			return StringTable.Cache[291] ?? StringTable.Decode(291, 8840, 47);
		}

		public static string String292()
		{
			return StringTable.Cache[292] ?? StringTable.Decode(292, 8887, 40);
		}

		public static string String293()
		{
			return StringTable.Cache[293] ?? StringTable.Decode(293, 8927, 47);
		}

		public static string String294()
		{
			return StringTable.Cache[294] ?? StringTable.Decode(294, 8974, 40);
		}

		/// <summary>
		/// 9014 + 43 = 9057, where String296 begins.
		/// </summary>
		public static string String295()
		{
			return StringTable.Cache[295] ?? StringTable.Decode(295, 9014, 43);
		}

		public static string String296()
		{
			return StringTable.Cache[296] ?? StringTable.Decode(296, 9057, 36);
		}

		public static string String297()
		{
			return StringTable.Cache[297] ?? StringTable.Decode(297, 9093, 40);
		}

		public static string String298()
		{
			return StringTable.Cache[298] ?? StringTable.Decode(298, 9133, 33);
		}

		public static string String299()
		{
			return StringTable.Cache[299] ?? StringTable.Decode(299, 9166, 42);
		}

		public static string String300()
		{
			return StringTable.Cache[300] ?? StringTable.Decode(300, 9208, 35);
		}

		public static string String301()
		{
			return StringTable.Cache[301] ?? StringTable.Decode(301, 9243, 44);
		}

		public static string String302()
		{
			return StringTable.Cache[302] ?? StringTable.Decode(302, 9287, 37);
		}

		public static string String303()
		{
			return StringTable.Cache[303] ?? StringTable.Decode(303, 9324, 47);
		}

		public static string String304()
		{
			return StringTable.Cache[304] ?? StringTable.Decode(304, 9371, 40);
		}

		/// <summary>
		/// Covers bytes 9411 to 9446, and String306 starts at 9447.
		/// </summary>
		public static string String305()
		{
			return StringTable.Cache[305] ?? StringTable.Decode(305, 9411, 36);
		}

		public static string String306()
		{
			return StringTable.Cache[306] ?? StringTable.Decode(306, 9447, 29);
		}

		public static string String307()
		{
			return StringTable.Cache[307] ?? StringTable.Decode(307, 9476, 43);
		}

		public static string String308()
		{
			return StringTable.Cache[308] ?? StringTable.Decode(308, 9519, 36);
		}

		public static string String309()
		{
			return StringTable.Cache[309] ?? StringTable.Decode(309, 9555, 51);
		}

		public static string String310()
		{
			return StringTable.Cache[310] ?? StringTable.Decode(310, 9606, 44);
		}

		public static string String311()
		{
			return StringTable.Cache[311] ?? StringTable.Decode(311, 9650, 52);
		}

		public static string String312()
		{
			return StringTable.Cache[312] ?? StringTable.Decode(312, 9702, 45);
		}

		/// <summary>
		/// 9747 + 57 = 9804, the offset of String314.
		/// </summary>
		public static string String313()
		{
			return StringTable.Cache[313] ?? StringTable.Decode(313, 9747, 57);
		}

		public static string String314()
		{
			return StringTable.Cache[314] ?? StringTable.Decode(314, 9804, 50);
		}

		public static string String315()
		{
			return StringTable.Cache[315] ?? StringTable.Decode(315, 9854, 47);
		}

		public static string String316()
		{
			return StringTable.Cache[316] ?? StringTable.Decode(316, 9901, 40);
		}

		public static string String317()
		{
			return StringTable.Cache[317] ?? StringTable.Decode(317, 9941, 49);
		}

		public static string String318()
		{
			return StringTable.Cache[318] ?? StringTable.Decode(318, 9990, 42);
		}

		public static string String319()
		{
			return StringTable.Cache[319] ?? StringTable.Decode(319, 10032, 60);
		}

		/// <summary>
		/// Covers bytes 10092 to 10158, and 10092 + 67 = 10159 starts String321.
		/// </summary>
		public static string String320()
		{
			return StringTable.Cache[320] ?? StringTable.Decode(320, 10092, 67);
		}

		public static string String321()
		{
			return StringTable.Cache[321] ?? StringTable.Decode(321, 10159, 53);
		}

		public static string String322()
		{
			return StringTable.Cache[322] ?? StringTable.Decode(322, 10212, 47);
		}

		public static string String323()
		{
			return StringTable.Cache[323] ?? StringTable.Decode(323, 10259, 40);
		}

		public static string String324()
		{
			return StringTable.Cache[324] ?? StringTable.Decode(324, 10299, 42);
		}

		public static string String325()
		{
			return StringTable.Cache[325] ?? StringTable.Decode(325, 10341, 35);
		}

		public static string String326()
		{
			return StringTable.Cache[326] ?? StringTable.Decode(326, 10376, 47);
		}

		public static string String327()
		{
			return StringTable.Cache[327] ?? StringTable.Decode(327, 10423, 40);
		}

		public static string String328()
		{
			return StringTable.Cache[328] ?? StringTable.Decode(328, 10463, 42);
		}

		public static string String329()
		{
			return StringTable.Cache[329] ?? StringTable.Decode(329, 10505, 35);
		}

		/// <summary>
		/// 10540 + 38 = 10578, where String331 begins.
		/// </summary>
		public static string String330()
		{
			return StringTable.Cache[330] ?? StringTable.Decode(330, 10540, 38);
		}

		public static string String331()
		{
			return StringTable.Cache[331] ?? StringTable.Decode(331, 10578, 31);
		}

		public static string String332()
		{
			return StringTable.Cache[332] ?? StringTable.Decode(332, 10609, 39);
		}

		public static string String333()
		{
			return StringTable.Cache[333] ?? StringTable.Decode(333, 10648, 32);
		}

		public static string String334()
		{
			return StringTable.Cache[334] ?? StringTable.Decode(334, 10680, 48);
		}

		public static string String335()
		{
			return StringTable.Cache[335] ?? StringTable.Decode(335, 10728, 41);
		}

		public static string String336()
		{
			return StringTable.Cache[336] ?? StringTable.Decode(336, 10769, 43);
		}

		public static string String337()
		{
			return StringTable.Cache[337] ?? StringTable.Decode(337, 10812, 36);
		}

		public static string String338()
		{
			return StringTable.Cache[338] ?? StringTable.Decode(338, 10848, 48);
		}

		public static string String339()
		{
			return StringTable.Cache[339] ?? StringTable.Decode(339, 10896, 41);
		}

		public static string String340()
		{
			return StringTable.Cache[340] ?? StringTable.Decode(340, 10937, 50);
		}

		public static string String341()
		{
			return StringTable.Cache[341] ?? StringTable.Decode(341, 10987, 43);
		}

		/// <summary>
		/// Covers bytes 11030 to 11084, and String343 starts at 11085.
		/// </summary>
		public static string String342()
		{
			return StringTable.Cache[342] ?? StringTable.Decode(342, 11030, 55);
		}

		public static string String343()
		{
			return StringTable.Cache[343] ?? StringTable.Decode(343, 11085, 48);
		}

		public static string String344()
		{
			return StringTable.Cache[344] ?? StringTable.Decode(344, 11133, 51);
		}

		public static string String345()
		{
			return StringTable.Cache[345] ?? StringTable.Decode(345, 11184, 44);
		}

		public static string String346()
		{
			return StringTable.Cache[346] ?? StringTable.Decode(346, 11228, 43);
		}

		public static string String347()
		{
			return StringTable.Cache[347] ?? StringTable.Decode(347, 11271, 36);
		}

		/// <summary>
		/// 11307 + 57 = 11364, the offset of String349.
		/// </summary>
		public static string String348()
		{
			return StringTable.Cache[348] ?? StringTable.Decode(348, 11307, 57);
		}

		public static string String349()
		{
			return StringTable.Cache[349] ?? StringTable.Decode(349, 11364, 50);
		}

		public static string String350()
		{
			return StringTable.Cache[350] ?? StringTable.Decode(350, 11414, 45);
		}

		public static string String351()
		{
			return StringTable.Cache[351] ?? StringTable.Decode(351, 11459, 46);
		}

		public static string String352()
		{
			return StringTable.Cache[352] ?? StringTable.Decode(352, 11505, 29);
		}

		public static string String353()
		{
			return StringTable.Cache[353] ?? StringTable.Decode(353, 11534, 30);
		}

		public static string String354()
		{
			return StringTable.Cache[354] ?? StringTable.Decode(354, 11564, 51);
		}

		public static string String355()
		{
			return StringTable.Cache[355] ?? StringTable.Decode(355, 11615, 44);
		}

		public static string String356()
		{
			return StringTable.Cache[356] ?? StringTable.Decode(356, 11659, 60);
		}

		/// <summary>
		/// Covers bytes 11719 to 11771, and String358 starts at 11772.
		/// </summary>
		public static string String357()
		{
			return StringTable.Cache[357] ?? StringTable.Decode(357, 11719, 53);
		}

		public static string String358()
		{
			return StringTable.Cache[358] ?? StringTable.Decode(358, 11772, 38);
		}

		public static string String359()
		{
			return StringTable.Cache[359] ?? StringTable.Decode(359, 11810, 31);
		}

		public static string String360()
		{
			return StringTable.Cache[360] ?? StringTable.Decode(360, 11841, 35);
		}

		public static string String361()
		{
			return StringTable.Cache[361] ?? StringTable.Decode(361, 11876, 28);
		}

		public static string String362()
		{
			return StringTable.Cache[362] ?? StringTable.Decode(362, 11904, 39);
		}

		public static string String363()
		{
			return StringTable.Cache[363] ?? StringTable.Decode(363, 11943, 32);
		}

		public static string String364()
		{
			return StringTable.Cache[364] ?? StringTable.Decode(364, 11975, 43);
		}

		public static string String365()
		{
			return StringTable.Cache[365] ?? StringTable.Decode(365, 12018, 36);
		}

		/// <summary>
		/// 12054 + 58 = 12112, where String367 begins.
		/// </summary>
		public static string String366()
		{
			return StringTable.Cache[366] ?? StringTable.Decode(366, 12054, 58);
		}

		public static string String367()
		{
			return StringTable.Cache[367] ?? StringTable.Decode(367, 12112, 51);
		}

		public static string String368()
		{
			return StringTable.Cache[368] ?? StringTable.Decode(368, 12163, 53);
		}

		public static string String369()
		{
			return StringTable.Cache[369] ?? StringTable.Decode(369, 12216, 46);
		}

		public static string String370()
		{
			return StringTable.Cache[370] ?? StringTable.Decode(370, 12262, 44);
		}

		public static string String371()
		{
			return StringTable.Cache[371] ?? StringTable.Decode(371, 12306, 37);
		}

		public static string String372()
		{
			return StringTable.Cache[372] ?? StringTable.Decode(372, 12343, 43);
		}

		public static string String373()
		{
			return StringTable.Cache[373] ?? StringTable.Decode(373, 12386, 36);
		}

		/// <summary>
		/// 12422 + 31 = 12453, which is the offset of the final slot.
		/// </summary>
		public static string String374()
		{
			return StringTable.Cache[374] ?? StringTable.Decode(374, 12422, 31);
		}

		/// <summary>
		/// Index 375 is why Cache needs 376 entries, and 12453 + 43 = 12496 is the minimum length
		/// of Data. A new value would take slot 376 at offset 12496, and both arrays would need to
		/// grow to match.
		/// </summary>
		public static string String375()
		{
			return StringTable.Cache[375] ?? StringTable.Decode(375, 12453, 43);
		}
	}
}
