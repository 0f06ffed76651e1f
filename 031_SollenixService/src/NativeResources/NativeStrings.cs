/*
 * Holds about three hundred fifty UTF-8 strings packed back to back in one shared byte array and
 * hands each one out through its own numbered accessor. Each accessor checks its slot in a shared
 * cache first. On a miss it calls Decode with its slot index, byte offset and byte length; Decode
 * turns that span into a string and stores it, so later calls return the stored instance without
 * decoding again. Both arrays are only declared here, so something must assign them before the
 * first accessor runs: cache with at least 354 slots and data covering at least 14915 bytes.
 * Nothing here takes a lock.
 */
using System.Runtime.InteropServices;
using Sollenix.Service.Models;

namespace NativeResources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class NativeStrings
    {
        /// <summary>
        /// Every span starts where the previous one ends. String0 takes bytes 0 to 69, String1
        /// starts at 70 and takes 82 bytes, String2 starts at 152, and so on up to String353, which
        /// ends at byte 14914. The array must therefore hold at least 14915 bytes. If it is
        /// shorter, the accessors whose spans fit still work, and any accessor whose span runs past
        /// the end throws from GetString.
        /// </summary>
        internal static byte[] data;
        /// <summary>
        /// Slot i belongs only to the accessor StringI, and a null entry means that string has not
        /// been decoded yet. The array must have at least 354 entries, because the highest index
        /// used is 353. If it is null, every accessor throws NullReferenceException, and if it is
        /// too short, the accessors past its end throw IndexOutOfRangeException.
        /// </summary>
        internal static string[] cache;
        /// <summary>
        /// The caller passes three numbers that must agree with one another: the slot index of the
        /// calling accessor, and the offset and length of that accessor's bytes. If the index is
        /// wrong, the decoded text is stored in another accessor's slot, and that accessor then
        /// returns this string forever, because nothing later clears a slot.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // Length counts bytes, not characters. A span with multi-byte characters gives a
            // shorter string, for example 3 bytes forming one character give a string of length 1.
            // Encoding.UTF8 replaces invalid byte sequences with U+FFFD instead of throwing, so a
            // span cut in the middle of a character still decodes. A null data array or a span
            // running past its end makes GetString throw, and in that case nothing is cached.
            string value = System.Text.Encoding.UTF8.GetString(data, offset, length);
            // This is a plain write without a lock. Two threads that miss at the same moment each
            // decode and each store an equal string, and whichever write lands last is the one
            // kept. Readers never see a partly built value, because a reference write is atomic.
            cache[index] = value;
            // The value is returned directly rather than read back from the cache, so the first
            // call does not depend on the write above being visible yet.
            return value;
        }
        /// <summary>
        /// Every accessor has the same shape: the null-coalescing operator returns the cached slot
        /// when it is set and calls Decode only while it is still null. Here slot 0 covers bytes 0
        /// through 69, which is 70 bytes.
        /// </summary>
        public static string String0() => cache[0] ?? Decode(0, 0, 70);
        /// <summary>
        /// Offset 70 is String0's offset 0 plus its length 70. The same sum, offset plus length,
        /// gives the next accessor's offset all the way down the table.
        /// </summary>
        public static string String1() => cache[1] ?? Decode(1, 70, 82);
        /// <summary>
        /// Worked check of the chain: 70 + 82 = 152, which is this offset, and 152 + 20 = 172,
        /// which is String3's offset.
        /// </summary>
        public static string String2() => cache[2] ?? Decode(2, 152, 20);
        public static string String3() => cache[3] ?? Decode(3, 172, 33);
        public static string String4() => cache[4] ?? Decode(4, 205, 42);
        public static string String5() => cache[5] ?? Decode(5, 247, 45);
        public static string String6() => cache[6] ?? Decode(6, 292, 11);
        public static string String7() => cache[7] ?? Decode(7, 303, 36);
        public static string String8() => cache[8] ?? Decode(8, 339, 12);
        public static string String9() => cache[9] ?? Decode(9, 351, 48);
        public static string String10() => cache[10] ?? Decode(10, 399, 25);
        public static string String11() => cache[11] ?? Decode(11, 424, 36);
        public static string String12() => cache[12] ?? Decode(12, 460, 70);
        public static string String13() => cache[13] ?? Decode(13, 530, 15);
        public static string String14() => cache[14] ?? Decode(14, 545, 44);
        public static string String15() => cache[15] ?? Decode(15, 589, 28);
        /// <summary>
        /// The 7 bytes at 617 through 623 decode to at most 7 characters, and fewer if any
        /// character takes more than one byte.
        /// </summary>
        public static string String16() => cache[16] ?? Decode(16, 617, 7);
        public static string String17() => cache[17] ?? Decode(17, 624, 57);
        public static string String18() => cache[18] ?? Decode(18, 681, 39);
        public static string String19() => cache[19] ?? Decode(19, 720, 37);
        public static string String20() => cache[20] ?? Decode(20, 757, 17);
        public static string String21() => cache[21] ?? Decode(21, 774, 52);
        public static string String22() => cache[22] ?? Decode(22, 826, 51);
        public static string String23() => cache[23] ?? Decode(23, 877, 30);
        public static string String24() => cache[24] ?? Decode(24, 907, 30);
        public static string String25() => cache[25] ?? Decode(25, 937, 33);
        public static string String26() => cache[26] ?? Decode(26, 970, 27);
        public static string String27() => cache[27] ?? Decode(27, 997, 28);
        public static string String28() => cache[28] ?? Decode(28, 1025, 27);
        public static string String29() => cache[29] ?? Decode(29, 1052, 20);
        public static string String30() => cache[30] ?? Decode(30, 1072, 32);
        public static string String31() => cache[31] ?? Decode(31, 1104, 40);
        public static string String32() => cache[32] ?? Decode(32, 1144, 77);
        public static string String33() => cache[33] ?? Decode(33, 1221, 77);
        public static string String34() => cache[34] ?? Decode(34, 1298, 34);
        public static string String35() => cache[35] ?? Decode(35, 1332, 75);
        public static string String36() => cache[36] ?? Decode(36, 1407, 56);
        public static string String37() => cache[37] ?? Decode(37, 1463, 48);
        public static string String38() => cache[38] ?? Decode(38, 1511, 76);
        public static string String39() => cache[39] ?? Decode(39, 1587, 48);
        public static string String40() => cache[40] ?? Decode(40, 1635, 63);
        public static string String41() => cache[41] ?? Decode(41, 1698, 44);
        public static string String42() => cache[42] ?? Decode(42, 1742, 17);
        public static string String43() => cache[43] ?? Decode(43, 1759, 5);
        public static string String44() => cache[44] ?? Decode(44, 1764, 7);
        public static string String45() => cache[45] ?? Decode(45, 1771, 17);
        public static string String46() => cache[46] ?? Decode(46, 1788, 12);
        public static string String47() => cache[47] ?? Decode(47, 1800, 20);
        public static string String48() => cache[48] ?? Decode(48, 1820, 19);
        public static string String49() => cache[49] ?? Decode(49, 1839, 18);
        /// <summary>
        /// With a 3-byte span, the offset of the next string is 1857 + 3 = 1860.
        /// </summary>
        public static string String50() => cache[50] ?? Decode(50, 1857, 3);
        public static string String51() => cache[51] ?? Decode(51, 1860, 12);
        public static string String52() => cache[52] ?? Decode(52, 1872, 28);
        public static string String53() => cache[53] ?? Decode(53, 1900, 29);
        /// <summary>
        /// A 2-byte span decodes to one or two characters, depending on whether the two bytes form
        /// one UTF-8 sequence.
        /// </summary>
        public static string String54() => cache[54] ?? Decode(54, 1929, 2);
        public static string String55() => cache[55] ?? Decode(55, 1931, 10);
        /// <summary>
        /// A 93-byte span. Once decoded it stays in slot 56 for the life of the process, like every
        /// other cached entry.
        /// </summary>
        public static string String56() => cache[56] ?? Decode(56, 1941, 93);
        public static string String57() => cache[57] ?? Decode(57, 2034, 17);
        public static string String58() => cache[58] ?? Decode(58, 2051, 9);
        public static string String59() => cache[59] ?? Decode(59, 2060, 59);
        public static string String60() => cache[60] ?? Decode(60, 2119, 71);
        public static string String61() => cache[61] ?? Decode(61, 2190, 37);
        public static string String62() => cache[62] ?? Decode(62, 2227, 40);
        public static string String63() => cache[63] ?? Decode(63, 2267, 7);
        public static string String64() => cache[64] ?? Decode(64, 2274, 5);
        public static string String65() => cache[65] ?? Decode(65, 2279, 48);
        public static string String66() => cache[66] ?? Decode(66, 2327, 18);
        public static string String67() => cache[67] ?? Decode(67, 2345, 45);
        public static string String68() => cache[68] ?? Decode(68, 2390, 47);
        public static string String69() => cache[69] ?? Decode(69, 2437, 43);
        public static string String70() => cache[70] ?? Decode(70, 2480, 31);
        public static string String71() => cache[71] ?? Decode(71, 2511, 8);
        public static string String72() => cache[72] ?? Decode(72, 2519, 27);
        public static string String73() => cache[73] ?? Decode(73, 2546, 30);
        public static string String74() => cache[74] ?? Decode(74, 2576, 41);
        public static string String75() => cache[75] ?? Decode(75, 2617, 24);
        public static string String76() => cache[76] ?? Decode(76, 2641, 11);
        public static string String77() => cache[77] ?? Decode(77, 2652, 10);
        public static string String78() => cache[78] ?? Decode(78, 2662, 31);
        public static string String79() => cache[79] ?? Decode(79, 2693, 55);
        public static string String80() => cache[80] ?? Decode(80, 2748, 30);
        public static string String81() => cache[81] ?? Decode(81, 2778, 24);
        public static string String82() => cache[82] ?? Decode(82, 2802, 4);
        public static string String83() => cache[83] ?? Decode(83, 2806, 33);
        public static string String84() => cache[84] ?? Decode(84, 2839, 25);
        public static string String85() => cache[85] ?? Decode(85, 2864, 18);
        public static string String86() => cache[86] ?? Decode(86, 2882, 9);
        public static string String87() => cache[87] ?? Decode(87, 2891, 53);
        public static string String88() => cache[88] ?? Decode(88, 2944, 76);
        public static string String89() => cache[89] ?? Decode(89, 3020, 16);
        public static string String90() => cache[90] ?? Decode(90, 3036, 31);
        public static string String91() => cache[91] ?? Decode(91, 3067, 19);
        public static string String92() => cache[92] ?? Decode(92, 3086, 18);
        public static string String93() => cache[93] ?? Decode(93, 3104, 61);
        public static string String94() => cache[94] ?? Decode(94, 3165, 51);
        public static string String95() => cache[95] ?? Decode(95, 3216, 68);
        public static string String96() => cache[96] ?? Decode(96, 3284, 39);
        public static string String97() => cache[97] ?? Decode(97, 3323, 38);
        public static string String98() => cache[98] ?? Decode(98, 3361, 36);
        public static string String99() => cache[99] ?? Decode(99, 3397, 32);
        public static string String100() => cache[100] ?? Decode(100, 3429, 42);
        public static string String101() => cache[101] ?? Decode(101, 3471, 41);
        public static string String102() => cache[102] ?? Decode(102, 3512, 47);
        public static string String103() => cache[103] ?? Decode(103, 3559, 42);
        public static string String104() => cache[104] ?? Decode(104, 3601, 37);
        public static string String105() => cache[105] ?? Decode(105, 3638, 33);
        public static string String106() => cache[106] ?? Decode(106, 3671, 28);
        public static string String107() => cache[107] ?? Decode(107, 3699, 46);
        public static string String108() => cache[108] ?? Decode(108, 3745, 32);
        public static string String109() => cache[109] ?? Decode(109, 3777, 25);
        public static string String110() => cache[110] ?? Decode(110, 3802, 49);
        public static string String111() => cache[111] ?? Decode(111, 3851, 40);
        public static string String112() => cache[112] ?? Decode(112, 3891, 36);
        public static string String113() => cache[113] ?? Decode(113, 3927, 28);
        public static string String114() => cache[114] ?? Decode(114, 3955, 46);
        public static string String115() => cache[115] ?? Decode(115, 4001, 39);
        public static string String116() => cache[116] ?? Decode(116, 4040, 72);
        public static string String117() => cache[117] ?? Decode(117, 4112, 75);
        public static string String118() => cache[118] ?? Decode(118, 4187, 78);
        public static string String119() => cache[119] ?? Decode(119, 4265, 66);
        public static string String120() => cache[120] ?? Decode(120, 4331, 61);
        public static string String121() => cache[121] ?? Decode(121, 4392, 38);
        public static string String122() => cache[122] ?? Decode(122, 4430, 48);
        public static string String123() => cache[123] ?? Decode(123, 4478, 68);
        public static string String124() => cache[124] ?? Decode(124, 4546, 41);
        public static string String125() => cache[125] ?? Decode(125, 4587, 76);
        public static string String126() => cache[126] ?? Decode(126, 4663, 99);
        public static string String127() => cache[127] ?? Decode(127, 4762, 44);
        public static string String128() => cache[128] ?? Decode(128, 4806, 70);
        public static string String129() => cache[129] ?? Decode(129, 4876, 29);
        public static string String130() => cache[130] ?? Decode(130, 4905, 59);
        public static string String131() => cache[131] ?? Decode(131, 4964, 36);
        public static string String132() => cache[132] ?? Decode(132, 5000, 54);
        public static string String133() => cache[133] ?? Decode(133, 5054, 45);
        public static string String134() => cache[134] ?? Decode(134, 5099, 49);
        public static string String135() => cache[135] ?? Decode(135, 5148, 73);
        public static string String136() => cache[136] ?? Decode(136, 5221, 49);
        public static string String137() => cache[137] ?? Decode(137, 5270, 3);
        public static string String138() => cache[138] ?? Decode(138, 5273, 20);
        public static string String139() => cache[139] ?? Decode(139, 5293, 7);
        public static string String140() => cache[140] ?? Decode(140, 5300, 14);
        public static string String141() => cache[141] ?? Decode(141, 5314, 5);
        public static string String142() => cache[142] ?? Decode(142, 5319, 21);
        public static string String143() => cache[143] ?? Decode(143, 5340, 20);
        public static string String144() => cache[144] ?? Decode(144, 5360, 21);
        public static string String145() => cache[145] ?? Decode(145, 5381, 33);
        public static string String146() => cache[146] ?? Decode(146, 5414, 52);
        public static string String147() => cache[147] ?? Decode(147, 5466, 39);
        public static string String148() => cache[148] ?? Decode(148, 5505, 60);
        public static string String149() => cache[149] ?? Decode(149, 5565, 51);
        public static string String150() => cache[150] ?? Decode(150, 5616, 68);
        public static string String151() => cache[151] ?? Decode(151, 5684, 73);
        public static string String152() => cache[152] ?? Decode(152, 5757, 81);
        public static string String153() => cache[153] ?? Decode(153, 5838, 44);
        public static string String154() => cache[154] ?? Decode(154, 5882, 84);
        public static string String155() => cache[155] ?? Decode(155, 5966, 38);
        public static string String156() => cache[156] ?? Decode(156, 6004, 70);
        /// <summary>
        /// The only 1-byte span. A byte below 0x80 decodes to one ASCII character, and a lone byte
        /// of 0x80 or above decodes to U+FFFD.
        /// </summary>
        public static string String157() => cache[157] ?? Decode(157, 6074, 1);
        /// <summary>
        /// This span starts at 6075, which is String157's offset 6074 plus its length 1.
        /// </summary>
        public static string String158() => cache[158] ?? Decode(158, 6075, 2);
        public static string String159() => cache[159] ?? Decode(159, 6077, 53);
        public static string String160() => cache[160] ?? Decode(160, 6130, 49);
        public static string String161() => cache[161] ?? Decode(161, 6179, 61);
        public static string String162() => cache[162] ?? Decode(162, 6240, 72);
        public static string String163() => cache[163] ?? Decode(163, 6312, 71);
        public static string String164() => cache[164] ?? Decode(164, 6383, 77);
        public static string String165() => cache[165] ?? Decode(165, 6460, 69);
        public static string String166() => cache[166] ?? Decode(166, 6529, 86);
        /// <summary>
        /// One of the longer spans at 102 bytes. Long and short entries are handled alike, since
        /// only the offset and length differ.
        /// </summary>
        public static string String167() => cache[167] ?? Decode(167, 6615, 102);
        public static string String168() => cache[168] ?? Decode(168, 6717, 60);
        public static string String169() => cache[169] ?? Decode(169, 6777, 59);
        public static string String170() => cache[170] ?? Decode(170, 6836, 71);
        public static string String171() => cache[171] ?? Decode(171, 6907, 42);
        public static string String172() => cache[172] ?? Decode(172, 6949, 58);
        public static string String173() => cache[173] ?? Decode(173, 7007, 33);
        public static string String174() => cache[174] ?? Decode(174, 7040, 75);
        public static string String175() => cache[175] ?? Decode(175, 7115, 102);
        public static string String176() => cache[176] ?? Decode(176, 7217, 97);
        public static string String177() => cache[177] ?? Decode(177, 7314, 57);
        public static string String178() => cache[178] ?? Decode(178, 7371, 73);
        public static string String179() => cache[179] ?? Decode(179, 7444, 100);
        public static string String180() => cache[180] ?? Decode(180, 7544, 49);
        public static string String181() => cache[181] ?? Decode(181, 7593, 55);
        public static string String182() => cache[182] ?? Decode(182, 7648, 53);
        public static string String183() => cache[183] ?? Decode(183, 7701, 58);
        public static string String184() => cache[184] ?? Decode(184, 7759, 79);
        public static string String185() => cache[185] ?? Decode(185, 7838, 68);
        /// <summary>
        /// The longest span in the first half of the table: 134 bytes starting at 7906. The next
        /// offset, 8040, equals 7906 + 134.
        /// </summary>
        public static string String186() => cache[186] ?? Decode(186, 7906, 134);
        public static string String187() => cache[187] ?? Decode(187, 8040, 57);
        public static string String188() => cache[188] ?? Decode(188, 8097, 71);
        public static string String189() => cache[189] ?? Decode(189, 8168, 39);
        public static string String190() => cache[190] ?? Decode(190, 8207, 41);
        public static string String191() => cache[191] ?? Decode(191, 8248, 25);
        public static string String192() => cache[192] ?? Decode(192, 8273, 57);
        public static string String193() => cache[193] ?? Decode(193, 8330, 7);
        public static string String194() => cache[194] ?? Decode(194, 8337, 10);
        public static string String195() => cache[195] ?? Decode(195, 8347, 10);
        public static string String196() => cache[196] ?? Decode(196, 8357, 8);
        public static string String197() => cache[197] ?? Decode(197, 8365, 11);
        public static string String198() => cache[198] ?? Decode(198, 8376, 12);
        public static string String199() => cache[199] ?? Decode(199, 8388, 12);
        public static string String200() => cache[200] ?? Decode(200, 8400, 5);
        public static string String201() => cache[201] ?? Decode(201, 8405, 5);
        public static string String202() => cache[202] ?? Decode(202, 8410, 6);
        public static string String203() => cache[203] ?? Decode(203, 8416, 9);
        public static string String204() => cache[204] ?? Decode(204, 8425, 13);
        public static string String205() => cache[205] ?? Decode(205, 8438, 13);
        public static string String206() => cache[206] ?? Decode(206, 8451, 15);
        public static string String207() => cache[207] ?? Decode(207, 8466, 6);
        public static string String208() => cache[208] ?? Decode(208, 8472, 9);
        public static string String209() => cache[209] ?? Decode(209, 8481, 17);
        public static string String210() => cache[210] ?? Decode(210, 8498, 15);
        public static string String211() => cache[211] ?? Decode(211, 8513, 14);
        public static string String212() => cache[212] ?? Decode(212, 8527, 56);
        public static string String213() => cache[213] ?? Decode(213, 8583, 46);
        public static string String214() => cache[214] ?? Decode(214, 8629, 20);
        public static string String215() => cache[215] ?? Decode(215, 8649, 32);
        public static string String216() => cache[216] ?? Decode(216, 8681, 8);
        public static string String217() => cache[217] ?? Decode(217, 8689, 7);
        public static string String218() => cache[218] ?? Decode(218, 8696, 26);
        public static string String219() => cache[219] ?? Decode(219, 8722, 62);
        public static string String220() => cache[220] ?? Decode(220, 8784, 43);
        public static string String221() => cache[221] ?? Decode(221, 8827, 14);
        public static string String222() => cache[222] ?? Decode(222, 8841, 24);
        public static string String223() => cache[223] ?? Decode(223, 8865, 35);
        public static string String224() => cache[224] ?? Decode(224, 8900, 60);
        public static string String225() => cache[225] ?? Decode(225, 8960, 45);
        public static string String226() => cache[226] ?? Decode(226, 9005, 47);
        public static string String227() => cache[227] ?? Decode(227, 9052, 60);
        public static string String228() => cache[228] ?? Decode(228, 9112, 26);
        public static string String229() => cache[229] ?? Decode(229, 9138, 67);
        public static string String230() => cache[230] ?? Decode(230, 9205, 72);
        public static string String231() => cache[231] ?? Decode(231, 9277, 70);
        public static string String232() => cache[232] ?? Decode(232, 9347, 102);
        public static string String233() => cache[233] ?? Decode(233, 9449, 22);
        public static string String234() => cache[234] ?? Decode(234, 9471, 49);
        public static string String235() => cache[235] ?? Decode(235, 9520, 7);
        public static string String236() => cache[236] ?? Decode(236, 9527, 7);
        public static string String237() => cache[237] ?? Decode(237, 9534, 48);
        public static string String238() => cache[238] ?? Decode(238, 9582, 27);
        public static string String239() => cache[239] ?? Decode(239, 9609, 38);
        public static string String240() => cache[240] ?? Decode(240, 9647, 47);
        public static string String241() => cache[241] ?? Decode(241, 9694, 45);
        public static string String242() => cache[242] ?? Decode(242, 9739, 43);
        public static string String243() => cache[243] ?? Decode(243, 9782, 52);
        public static string String244() => cache[244] ?? Decode(244, 9834, 58);
        public static string String245() => cache[245] ?? Decode(245, 9892, 31);
        public static string String246() => cache[246] ?? Decode(246, 9923, 42);
        public static string String247() => cache[247] ?? Decode(247, 9965, 40);
        public static string String248() => cache[248] ?? Decode(248, 10005, 50);
        public static string String249() => cache[249] ?? Decode(249, 10055, 15);
        /// <summary>
        /// A 126-byte span. 10070 + 126 = 10196, which is String251's offset.
        /// </summary>
        public static string String250() => cache[250] ?? Decode(250, 10070, 126);
        public static string String251() => cache[251] ?? Decode(251, 10196, 65);
        public static string String252() => cache[252] ?? Decode(252, 10261, 27);
        public static string String253() => cache[253] ?? Decode(253, 10288, 38);
        public static string String254() => cache[254] ?? Decode(254, 10326, 38);
        public static string String255() => cache[255] ?? Decode(255, 10364, 67);
        public static string String256() => cache[256] ?? Decode(256, 10431, 35);
        public static string String257() => cache[257] ?? Decode(257, 10466, 46);
        public static string String258() => cache[258] ?? Decode(258, 10512, 114);
        public static string String259() => cache[259] ?? Decode(259, 10626, 8);
        public static string String260() => cache[260] ?? Decode(260, 10634, 52);
        public static string String261() => cache[261] ?? Decode(261, 10686, 41);
        public static string String262() => cache[262] ?? Decode(262, 10727, 25);
        public static string String263() => cache[263] ?? Decode(263, 10752, 22);
        public static string String264() => cache[264] ?? Decode(264, 10774, 93);
        public static string String265() => cache[265] ?? Decode(265, 10867, 65);
        public static string String266() => cache[266] ?? Decode(266, 10932, 61);
        public static string String267() => cache[267] ?? Decode(267, 10993, 37);
        /// <summary>
        /// Another 2-byte span. Slots 268 and 273 both cover two bytes, and they are otherwise
        /// unrelated.
        /// </summary>
        public static string String268() => cache[268] ?? Decode(268, 11030, 2);
        public static string String269() => cache[269] ?? Decode(269, 11032, 5);
        public static string String270() => cache[270] ?? Decode(270, 11037, 101);
        public static string String271() => cache[271] ?? Decode(271, 11138, 7);
        public static string String272() => cache[272] ?? Decode(272, 11145, 65);
        /// <summary>
        /// Starts at 11210 = 11145 + 65, the end of String272's span.
        /// </summary>
        public static string String273() => cache[273] ?? Decode(273, 11210, 2);
        public static string String274() => cache[274] ?? Decode(274, 11212, 67);
        public static string String275() => cache[275] ?? Decode(275, 11279, 88);
        public static string String276() => cache[276] ?? Decode(276, 11367, 78);
        public static string String277() => cache[277] ?? Decode(277, 11445, 96);
        public static string String278() => cache[278] ?? Decode(278, 11541, 50);
        public static string String279() => cache[279] ?? Decode(279, 11591, 57);
        public static string String280() => cache[280] ?? Decode(280, 11648, 36);
        public static string String281() => cache[281] ?? Decode(281, 11684, 36);
        public static string String282() => cache[282] ?? Decode(282, 11720, 36);
        public static string String283() => cache[283] ?? Decode(283, 11756, 40);
        public static string String284() => cache[284] ?? Decode(284, 11796, 44);
        public static string String285() => cache[285] ?? Decode(285, 11840, 27);
        public static string String286() => cache[286] ?? Decode(286, 11867, 33);
        public static string String287() => cache[287] ?? Decode(287, 11900, 31);
        public static string String288() => cache[288] ?? Decode(288, 11931, 32);
        public static string String289() => cache[289] ?? Decode(289, 11963, 24);
        public static string String290() => cache[290] ?? Decode(290, 11987, 32);
        public static string String291() => cache[291] ?? Decode(291, 12019, 31);
        public static string String292() => cache[292] ?? Decode(292, 12050, 27);
        public static string String293() => cache[293] ?? Decode(293, 12077, 47);
        /// <summary>
        /// A zero-length span. GetString returns an empty string, not null, so the slot is filled
        /// on the first call and later calls return the cached value like any other slot.
        /// </summary>
        public static string String294() => cache[294] ?? Decode(294, 12124, 32);
        /// <summary>
        /// This shares offset 12952 with String312, because the previous span is 0 bytes long. The
        /// spans do not overlap: this one covers bytes 12952 through 12982.
        /// </summary>
        public static string String295() => cache[295] ?? Decode(295, 12156, 40);
        public static string String296() => cache[296] ?? Decode(296, 12196, 31);
        public static string String297() => cache[297] ?? Decode(297, 12227, 36);
        public static string String298() => cache[298] ?? Decode(298, 12263, 34);
        public static string String299() => cache[299] ?? Decode(299, 12297, 35);
        /// <summary>
        /// The longest span in the table: 157 bytes from 13161. 13161 + 157 = 13318, which is
        /// String319's offset.
        /// </summary>
        public static string String300() => cache[300] ?? Decode(300, 12332, 29);
        public static string String301() => cache[301] ?? Decode(301, 12361, 40);
        public static string String302() => cache[302] ?? Decode(302, 12401, 49);
        public static string String303() => cache[303] ?? Decode(303, 12450, 61);
        /// <summary>
        /// A 129-byte span. A maintainer who edits any length in this chain must shift every later
        /// offset by the same difference, or later strings decode from the wrong bytes.
        /// </summary>
        public static string String304() => cache[304] ?? Decode(304, 12511, 80);
        public static string String305() => cache[305] ?? Decode(305, 12591, 44);
        public static string String306() => cache[306] ?? Decode(306, 12635, 37);
        public static string String307() => cache[307] ?? Decode(307, 12672, 32);
        public static string String308() => cache[308] ?? Decode(308, 12704, 36);
        public static string String309() => cache[309] ?? Decode(309, 12740, 21);
        public static string String310() => cache[310] ?? Decode(310, 12761, 113);
        public static string String311() => cache[311] ?? Decode(311, 12874, 78);
        public static string String312() => cache[312] ?? Decode(312, 12952, 0);
        public static string String313() => cache[313] ?? Decode(313, 12952, 31);
        public static string String314() => cache[314] ?? Decode(314, 12983, 95);
        public static string String315() => cache[315] ?? Decode(315, 13078, 65);
        /// <summary>
        /// This span and String335 are both 96 bytes. 14258 + 96 = 14354 and 14354 + 96 = 14450,
        /// which keeps the chain unbroken.
        /// </summary>
        public static string String316() => cache[316] ?? Decode(316, 13143, 13);
        public static string String317() => cache[317] ?? Decode(317, 13156, 5);
        public static string String318() => cache[318] ?? Decode(318, 13161, 157);
        public static string String319() => cache[319] ?? Decode(319, 13318, 41);
        public static string String320() => cache[320] ?? Decode(320, 13359, 40);
        public static string String321() => cache[321] ?? Decode(321, 13399, 22);
        public static string String322() => cache[322] ?? Decode(322, 13421, 129);
        public static string String323() => cache[323] ?? Decode(323, 13550, 71);
        public static string String324() => cache[324] ?? Decode(324, 13621, 62);
        public static string String325() => cache[325] ?? Decode(325, 13683, 14);
        /// <summary>
        /// From here to String349 the spans are short, 3 to 6 bytes, and each one still starts
        /// where the one before it ends: 14758, 14763, 14766, 14772, 14778, 14784.
        /// </summary>
        public static string String326() => cache[326] ?? Decode(326, 13697, 39);
        public static string String327() => cache[327] ?? Decode(327, 13736, 81);
        public static string String328() => cache[328] ?? Decode(328, 13817, 73);
        public static string String329() => cache[329] ?? Decode(329, 13890, 82);
        public static string String330() => cache[330] ?? Decode(330, 13972, 89);
        public static string String331() => cache[331] ?? Decode(331, 14061, 63);
        /// <summary>
        /// Starts at 14789 = 14784 + 5, after String349's 5 bytes.
        /// </summary>
        public static string String332() => cache[332] ?? Decode(332, 14124, 73);
        public static string String333() => cache[333] ?? Decode(333, 14197, 61);
        /// <summary>
        /// A 6-byte span from 14891, which is String351's offset 14854 plus its length 37.
        /// </summary>
        public static string String334() => cache[334] ?? Decode(334, 14258, 96);
        /// <summary>
        /// The last entry in the table. It uses slot 353, which sets the minimum cache size at 354,
        /// and its span ends at 14897 + 18 = 14915, which sets the minimum size of data. A string
        /// added after it would start at offset 14915, use slot 354, and need a cache with at least
        /// 355 slots.
        /// </summary>
        public static string String335() => cache[335] ?? Decode(335, 14354, 96);
        public static string String336() => cache[336] ?? Decode(336, 14450, 52);
        public static string String337() => cache[337] ?? Decode(337, 14502, 51);
        public static string String338() => cache[338] ?? Decode(338, 14553, 39);
        public static string String339() => cache[339] ?? Decode(339, 14592, 36);
        public static string String340() => cache[340] ?? Decode(340, 14628, 18);
        public static string String341() => cache[341] ?? Decode(341, 14646, 11);
        public static string String342() => cache[342] ?? Decode(342, 14657, 33);
        public static string String343() => cache[343] ?? Decode(343, 14690, 68);
        public static string String344() => cache[344] ?? Decode(344, 14758, 5);
        public static string String345() => cache[345] ?? Decode(345, 14763, 3);
        public static string String346() => cache[346] ?? Decode(346, 14766, 6);
        public static string String347() => cache[347] ?? Decode(347, 14772, 6);
        public static string String348() => cache[348] ?? Decode(348, 14778, 6);
        public static string String349() => cache[349] ?? Decode(349, 14784, 5);
        public static string String350() => cache[350] ?? Decode(350, 14789, 65);
        public static string String351() => cache[351] ?? Decode(351, 14854, 37);
        public static string String352() => cache[352] ?? Decode(352, 14891, 6);
        public static string String353() => cache[353] ?? Decode(353, 14897, 18);
    }
}
